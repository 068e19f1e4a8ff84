namespace Melviren.ComponentSystem.Interop {
    using System.Runtime.InteropServices;

    //
    // Summary -- Indhold
    //   Represents the FILETIME structure in COM.
    // Remarks -- Bemærkninger
    //   The FILETIME structure is the base structure for file
    //   times in COM.
    //
    [StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct ANSFILETIME {
            
            // Fields
        public uint dwLowDateTime;
        /// <summary>
        /// Together the two halves form one 64-bit count: the high part shifted left 32 bits plus
        /// the low part.
        /// </summary>
        public uint dwHighDateTime;
    }

}
