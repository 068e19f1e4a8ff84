/*
 * Declares a COM list of VARIANT items that extends ICollectionCpp, with adding, inserting,
 * searching, indexed reading and removal. The inherited members are redeclared with new because a
 * ComImport interface's vtable holds only its own declared members, in declaration order, so those
 * five slots must come first.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Melviren.ComponentSystem
{
	[ComImport]
	[Guid("419d2525-29f3-4c7f-947c-183cfdf6c8fc")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IListCpp : ICollectionCpp
	{
		new int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		[return: MarshalAs(UnmanagedType.Interface)]
		new IEnumeratorCpp GetEnumerator();

		[return: MarshalAs(UnmanagedType.I1)]
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		new bool Contains([MarshalAs(UnmanagedType.Struct)] object p_item);

		/// <summary>
		/// Under PreserveSig the native int comes back directly and no HRESULT is checked; IndexOf
		/// below behaves the same way.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[PreserveSig]
		new int Add([MarshalAs(UnmanagedType.Struct)] object p_item);

		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		new void Clear();

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[PreserveSig]
		int IndexOf([MarshalAs(UnmanagedType.Struct)] object p_item);

		/// <summary>
		/// Insert, Remove and RemoveAt lack PreserveSig, so a failing HRESULT from any of them is
		/// thrown as an exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Insert([In] int p_idx, [MarshalAs(UnmanagedType.Struct)] object p_item);

		/// <summary>
		/// A read-only indexer: DispId(0) marks it as the default member, and the VARIANT result
		/// becomes a managed object.
		/// </summary>
		[DispId(0)]
		object this[[In] int p_idx]
		{
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Struct)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		void Remove([MarshalAs(UnmanagedType.Struct)] object p_item);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void RemoveAt([In] int p_idx);

	}
}
