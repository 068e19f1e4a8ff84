/*
 * Gives managed code typed access to standard COM stream, marshaling, object-safety and error-info
 * interfaces, each bound to its well-known IID. Every interface is IUnknown-based, so its methods
 * map in declared order onto the vtable slots after QueryInterface, AddRef and Release. The
 * runtime supplies each method body as a call through that slot. All methods return void, so a
 * failing HRESULT surfaces as an exception rather than as a value, and the marshaling interface
 * uses IMelvirenStream objects to carry its data.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Melviren.ComponentSystem.Interop;

namespace ComDefinedInterfacesLib
{
    [ComImport,
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    Guid("0c733a30-2a1c-11ce-ade5-00aa0044773d")] // IID_ISequentialStream
    public interface IMelvirenSequentialStream
    {
        /// <summary>
        /// pv refers to the first byte of the caller's buffer, so passing out buffer[0] gives the
        /// native side that byte's address. Up to cb bytes are read into it, and pcbRead receives
        /// how many were read, which can be fewer near the end of the stream.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Read(out byte pv, UInt32 cb, out UInt32 pcbRead);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Write(out byte pv, UInt32 cb, out UInt32 pcbWritten);
    }

    /// <summary>
    /// Interop interfaces do not inherit base vtable slots, so Read and Write are redeclared with
    /// new ahead of the IStream methods. Dropping or reordering them would send every later call to
    /// the wrong native slot.
    /// </summary>
    [ComImport,
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    Guid("0000000c-0000-0000-C000-000000000046")] // IID_IStream
    public interface IMelvirenStream : IMelvirenSequentialStream
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void Read(out byte pv, UInt32 cb, out UInt32 pcbRead);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void Write(out byte pv, UInt32 cb, out UInt32 pcbWritten);

        /// <summary>
        /// dwOrigin picks the base that dlibMove is added to: 0 for the start, 1 for the current
        /// position and 2 for the end, under the IStream convention. Seek(0, 2, out p) thus leaves
        /// p equal to the stream length.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Seek(Int64 dlibMove, UInt32 dwOrigin, out UInt64 plibNewPosition);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetSize(UInt64 libNewSize);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void CopyTo([MarshalAs(UnmanagedType.Interface)] IMelvirenStream pstm,
            UInt64 cb, out UInt64 pcbRead, out UInt64 pcbWritten);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Commit(UInt32 grfCommitFlags);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Revert();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void LockRegion(UInt64 libOffset, UInt64 cb, UInt32 dwLockType);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void UnlockRegion(UInt64 libOffset, UInt64 cb, UInt32 dwLockType);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Stat(out ANSSTATSTG statStg, /*[in]*/ UInt32 grfStatFlag);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Clone([MarshalAs(UnmanagedType.Interface)] out IMelvirenStream ppstm);
    }

    /// <summary>
    /// IMarshal's members in its vtable order; every argument but the stream is passed as a raw
    /// pointer.
    /// </summary>
    [ComImport,
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    Guid("00000003-0000-0000-C000-000000000046")] // IID_IMarshal
    public interface IMelvirenMarshal
    {
        /// <summary>
        /// riid must point to a 16-byte interface id, and pCid must point to memory that receives a
        /// class id; that memory must stay in place for the whole call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetUnmarshalClass(IntPtr riid, IntPtr pv, IntPtr dwDestContext, IntPtr pvDestContext, IntPtr mshlflags, IntPtr pCid);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetMarshalSizeMax(IntPtr riid, IntPtr pv, IntPtr dwDestContext, IntPtr pvDestContext, IntPtr mshlflags, IntPtr pSize);

        /// <summary>
        /// The marshaling data is written at the stream's current position, so a caller that reuses
        /// the stream for UnmarshalInterface must first seek back to where writing began.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void MarshalInterface([MarshalAs(UnmanagedType.Interface)] IMelvirenStream pStm, IntPtr riid, IntPtr pv, IntPtr dwDestContext, IntPtr pvDestContext, IntPtr mshlflags);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void UnmarshalInterface([MarshalAs(UnmanagedType.Interface)] IMelvirenStream pStm, IntPtr riid, IntPtr ppv);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ReleaseMarshalData([MarshalAs(UnmanagedType.Interface)] IMelvirenStream pStm);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void DisconnectObject(IntPtr dwReserved);
    }

    /// <summary>
    /// IObjectSafety with 64-bit options; riid is a raw pointer to an interface id.
    /// </summary>
    [ComImport,
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064")] // IID_IObjectSafety
    public interface IMelvirenObjectSafety
    {
        /// <summary>
        /// pdwSupportedOptions receives the option bits the object can honor, and pdwEnabledOptions
        /// receives those now on. The setter changes only the bits set in dwOptionSetMask, taking
        /// their values from dwEnabledOptions.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetInterfaceSafetyOptions(IntPtr riid, out long pdwSupportedOptions, out long pdwEnabledOptions);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetInterfaceSafetyOptions(IntPtr riid, long dwOptionSetMask, long dwEnabledOptions);
    }

    [ComImport,
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    Guid("1CF2B120-547D-101B-8E65-08002B2BD119")] // IID_IErrorInfo
    public interface IMelvirenErrorInfo
    {
        /// <summary>
        /// riid is the address of a caller-owned 16-byte buffer that receives the id of the
        /// interface the error belongs to.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetGUID([In] IntPtr riid);

        /// <summary>
        /// The interop marshaler converts the BSTR result to a managed string, and the description
        /// and help file getters work the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetSource([MarshalAs(UnmanagedType.BStr)] out string pBstrSource);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetDescription([MarshalAs(UnmanagedType.BStr)] out string pBstrDescription);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetHelpFile([MarshalAs(UnmanagedType.BStr)] out string pBstrHelpFile);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetHelpContext(out uint pdwHelpContext);
    }

    [ComImport,
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    Guid("DF0B3D60-548F-101B-8E65-08002B2BD119")] // IID_ISupportErrorInfo
    public interface IMelvirenSupportErrorInfo
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void InterfaceSupportsErrorInfo([In] IntPtr riid);
    }

    /// <summary>
    /// Each string setter takes a raw pointer to a null-terminated UTF-16 string, for example one
    /// from Marshal.StringToCoTaskMemUni, and the caller frees it after the call.
    /// </summary>
    [ComImport,
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    Guid("22F03340-547D-101B-8E65-08002B2BD119")] // IID_ICreateErrorInfo
    public interface IMelvirenCreateErrorInfo
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetGUID([In] IntPtr riid);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetSource([In] IntPtr szSource);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetDescription([In] IntPtr szDescription);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetHelpFile([In] IntPtr szHelpFile);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetHelpContext([In] uint dwHelpContext);
    }
}
