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
        /// pv is an out byte passed by reference, so the caller hands over the first byte of a
        /// buffer that must hold at least cb bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Read(out byte pv, UInt32 cb, out UInt32 pcbRead);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Write(out byte pv, UInt32 cb, out UInt32 pcbWritten);
    }

    /// <summary>
    /// Since the IID is IStream's, any standard IStream implementation can be cast to this
    /// interface. The members must keep IStream's vtable order: Read and Write, then Seek through
    /// Clone.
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

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Seek(Int64 dlibMove, Int64 dwOrigin, out UInt64 plibNewPosition);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetSize(UInt64 libNewSize);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void CopyTo([MarshalAs(UnmanagedType.Interface)] IMelvirenStream pstm,
            UInt64 cb, out UInt64 pcbRead, out UInt64 pcbWritten);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Commit(Int64 grfCommitFlags);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Revert();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void LockRegion(UInt64 libOffset, UInt64 cb, Int64 dwLockType);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void UnlockRegion(UInt64 libOffset, UInt64 cb, Int64 dwLockType);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Stat(out ANSSTATSTG statStg, /*[in]*/ UInt32 grfStatFlag);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Clone([MarshalAs(UnmanagedType.Interface)] out IMelvirenStream ppstm);
    }
}
