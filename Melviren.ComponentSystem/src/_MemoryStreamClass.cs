/*
 * Gives managed code a class that, when created with new, makes the COM object registered under
 * the GUID below and talks to it through three stream interfaces. Every method is an extern with
 * no managed body, and the runtime forwards each call to the matching interface method on the
 * native object, so all stream data and state live there.
 */
namespace Melviren.ComponentSystem
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("91ea3d15-4d64-460d-845f-1e6cfe2b55f8")]
    public class _MemoryStreamClass : IMelvirenStreamEx, ComDefinedInterfacesLib.IMelvirenStream, ComDefinedInterfacesLib.IMelvirenSequentialStream
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetSizeUsed(out ulong usedSize);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Read(out byte pv, uint cb, out uint pcbRead);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Write(out byte pv, uint cb, out uint pcbWritten);

        /// <summary>
        /// dlibMove is signed so the position can move backward from the origin picked by dwOrigin;
        /// the new absolute position comes back unsigned in plibNewPosition.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Seek(long dlibMove, uint dwOrigin, out ulong plibNewPosition);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetSize(ulong libNewSize);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CopyTo([MarshalAs(UnmanagedType.Interface)] ComDefinedInterfacesLib.IMelvirenStream pstm, ulong cb, out ulong pcbRead, out ulong pcbWritten);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Commit(uint grfCommitFlags);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Revert();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void LockRegion(ulong libOffset, ulong cb, uint dwLockType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UnlockRegion(ulong libOffset, ulong cb, uint dwLockType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Stat(out Melviren.ComponentSystem.Interop.ANSSTATSTG statStg, [In] uint grfStatFlag);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Clone([MarshalAs(UnmanagedType.Interface)] out ComDefinedInterfacesLib.IMelvirenStream ppstm);
    }
}
