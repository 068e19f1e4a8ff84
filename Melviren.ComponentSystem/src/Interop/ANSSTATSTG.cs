namespace Melviren.ComponentSystem.Interop {
    using System.Runtime.InteropServices;

    //
    // Summary -- Indhold
    //   Represents an ANSSTATSTG in COM.
    // Remarks -- Bemærkninger
    //   The ANSSTATSTG structure represents
    //   the STATSTG structure from OLE.
    //
    [StructLayout(LayoutKind.Sequential, Pack=8)]
    public struct ANSSTATSTG {

            // Fields
        [MarshalAs(UnmanagedType.LPWStr)]
            public string pwcsName;
            /// <summary>
            /// The fields must keep this order and 8-byte packing to match STATSTG, because Stat
            /// fills this structure.
            /// </summary>
            public uint type;
            public ANSULARGE_INTEGER cbSize;
            public ANSFILETIME mtime;
            public ANSFILETIME ctime;
            public ANSFILETIME atime;
            public uint grfMode;
            public uint grfLocksSupported;
            public System.Guid clsid;
            public uint grfStateBits;
            /// <summary>
            /// Reserved is kept so the managed size matches the native structure.
            /// </summary>
            public uint reserved;
    }

}
