/*
 * Declares a COM iterator with the same method names as IGenericIterator plus Next_1. Here
 * IsInvalid and Invalidate use PreserveSig too, so Count is the only member whose failing HRESULT
 * is thrown as an exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Melviren.ComponentSystem
{
	[ComImport]
	[Guid("b51a6873-3f0a-4cad-b2a4-10dc82b1f313")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IGenericIteratorCpp
	{
		[return: MarshalAs(UnmanagedType.I1)]
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		bool IsInvalid();

		/// <summary>
		/// Under PreserveSig the native method is called as returning nothing, so no status is
		/// checked.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[PreserveSig]
		void Invalidate();

		[MethodImpl(MethodImplOptions.InternalCall)]
		void Count(out UIntPtr oCount);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		[PreserveSig]
		bool Next();

		/// <summary>
		/// Next_1 takes the vtable slot after Next, because slot order follows declaration order;
		/// swapping the two would call the wrong native method.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.I1)]
		bool Next_1();
	}
}
