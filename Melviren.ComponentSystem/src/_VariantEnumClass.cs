/*
 * Wraps a native enumerator of VARIANT values as a creatable class: MoveNext advances and reports
 * with a one-byte boolean whether an item is there, Current returns that item as object, and Reset
 * goes back to the start.
 */
namespace Melviren.ComponentSystem
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("505ee90f-1617-40a8-a97c-0df7e13d1db5")]
    public class _VariantEnumClass : IEnumeratorCpp {
        public virtual extern object Current
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
        }

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual extern bool MoveNext();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void Reset();
    }
}
