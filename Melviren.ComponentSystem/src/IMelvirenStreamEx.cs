/*
 * Extends the IStream layout with one extra method, GetSizeUsed, which reports a 64-bit size
 * through an out argument. COM interop interfaces do not carry their base interfaces' slots, so
 * every inherited method from Read through Clone is redeclared with new in the base order. That
 * places GetSizeUsed after three IUnknown slots, two ISequentialStream slots and nine IStream
 * slots, at zero-based slot 14.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComDefinedInterfacesLib;
using Melviren.ComponentSystem.Interop;

namespace Melviren.ComponentSystem
{
    /// <summary>
    /// This is a helper interface to wrap the IStream COM interface.
    /// </summary>
    [ComImport,
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    Guid("7890D3F7-8885-46CF-927D-A660F6593754")]
    public interface IMelvirenStreamEx : IMelvirenStream
    {
        /// <summary>
        /// Redeclaring the methods in the base order keeps the vtable aligned. Inserting a method
        /// anywhere above the helper would make every later call, GetSizeUsed included, reach the
        /// wrong native function.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void Read(out byte pv, UInt32 cb, out UInt32 pcbRead);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void Write(out byte pv, UInt32 cb, out UInt32 pcbWritten);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void Seek(Int64 dlibMove, UInt32 dwOrigin, out UInt64 plibNewPosition);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void SetSize(UInt64 libNewSize);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void CopyTo([MarshalAs(UnmanagedType.Interface)] IMelvirenStream pstm,
            UInt64 cb, out UInt64 pcbRead, out UInt64 pcbWritten);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void Commit(UInt32 grfCommitFlags);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void Revert();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void LockRegion(UInt64 libOffset, UInt64 cb, UInt32 dwLockType);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void UnlockRegion(UInt64 libOffset, UInt64 cb, UInt32 dwLockType);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void Stat(out ANSSTATSTG statStg, /*[in]*/ UInt32 grfStatFlag);

        /// <summary>
        /// Clone still hands back a plain IMelvirenStream, so a caller that needs the helper must
        /// cast the clone to IMelvirenStreamEx, which makes the runtime query for it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        new void Clone([MarshalAs(UnmanagedType.Interface)] out IMelvirenStream ppstm);

        // Helper functions

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GetSizeUsed(out UInt64 usedSize);
    }
}
