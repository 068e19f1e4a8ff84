/*
 * A creatable COM class whose CLSID is its Guid: new _DoubleCollClass() creates the native object,
 * and each extern member is called through the IListDoubleCpp it implements. Each member's
 * attributes match that interface, so the PreserveSig split is the same as there.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Melviren.ComponentSystem
{
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("540a2535-4ab1-4a3d-8204-d3e581463406")]
	public class _DoubleCollClass : IListDoubleCpp
	{
		/// <summary>
		/// Keep these marshaling attributes in step with IListDoubleCpp.Add, because a mismatch
		/// would change how the returned int is read.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I4)]
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int Add([In] double p_item);

		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern void Clear();

		[return: MarshalAs(UnmanagedType.I1)]
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern bool Contains([In] double p_item);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[PreserveSig]
		public virtual extern int IndexOf([In] double p_item);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Insert([In] int p_idx, [In] double p_item);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Remove([In] double p_item);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void RemoveAt([In] int p_idx);

		/// <summary>
		/// The indexer and Count lack PreserveSig, so a failing HRESULT from either getter is
		/// thrown as an exception.
		/// </summary>
		public virtual extern double this[[In] int p_idx]
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		public virtual extern int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
	}
}
