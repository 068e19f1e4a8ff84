/*
 * Wraps a native collection of VARIANT values as a creatable class. Items go in as object and are
 * marshalled as VARIANTs, and Count, the read-only indexer and GetEnumerator read them back
 * through the same native object. Methods marked PreserveSig hand back the native return value
 * directly instead of the runtime turning failures into exceptions.
 */
namespace Melviren.ComponentSystem
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("7e9a4972-2019-48e2-be89-dcaab1bbb34e")]
    public class _VariantCollClass : IListCpp, ICollectionCpp
    {
        public virtual extern int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IEnumeratorCpp GetEnumerator();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int Add([MarshalAs(UnmanagedType.Struct)] object p_item);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void Clear();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual extern bool Contains([MarshalAs(UnmanagedType.Struct)] object p_item);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int IndexOf([MarshalAs(UnmanagedType.Struct)] object p_item);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Insert([In] int p_idx, [MarshalAs(UnmanagedType.Struct)] object p_item);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Remove([MarshalAs(UnmanagedType.Struct)] object p_item);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveAt([In] int p_idx);

        /// <summary>
        /// Only a getter is declared, so changing an item takes a RemoveAt followed by an Insert at
        /// the same index.
        /// </summary>
        public virtual extern object this[[In] int p_idx]
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
        }
    }
}
