namespace Melviren.ComponentSystem.Interop {
    using System.Runtime.InteropServices;

    //
    // Summary -- Indhold
    //   Represents a ULARGE_INTEGER structure in COM.
    // Remarks -- Bemærkninger
    //   The ULARGE_INTEGER structure is the base structure for
    //   large unsigned integers in COM.
    //
    [StructLayout(LayoutKind.Sequential, Pack=8)]
    public struct ANSULARGE_INTEGER {
            
            // Fields
        public ulong QuadPart;
    }

}
