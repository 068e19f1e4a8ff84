/*
 * Declares a COM list of doubles with the same operations as IListCpp but no base interface. Every
 * member therefore sits in this vtable in the order shown, with Count placed last here.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Melviren.ComponentSystem
{
	[ComImport]
	[Guid("593d0e6e-afdb-4127-b63b-687af9771139")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IListDoubleCpp
	{
		/// <summary>
		/// Contains, Add, Clear and IndexOf use PreserveSig, so their native results come back
		/// directly and a failure is not turned into an exception.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I1)]
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		bool Contains([In] double p_item);

		[PreserveSig]
		[return: MarshalAs(UnmanagedType.I4)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		int Add([In] double p_item);

		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void Clear();

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[PreserveSig]
		int IndexOf([In] double p_item);

		/// <summary>
		/// Insert, the indexer, Remove, RemoveAt and Count lack PreserveSig, so a failing HRESULT
		/// from any of them becomes an exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Insert([In] int p_idx, [In] double p_item);

		[DispId(0)]
		double this[[In] int p_idx]
		{
			[DispId(0)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		void Remove([In] double p_item);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void RemoveAt([In] int p_idx);

		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
	}
}
