/*
 * Declares a COM iterator that reports state through out parameters and HRESULTs, except Next,
 * which returns its bool directly. IGenericIteratorCpp uses the same method names with different
 * return handling.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Melviren.ComponentSystem
{
	[ComImport]
	[Guid("5e3e7c62-f444-47da-9d97-98faf8324a11")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IGenericIterator
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		void IsInvalid([MarshalAs(UnmanagedType.I1)] out bool oIsInvalid);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void Invalidate();

		/// <summary>
		/// Count arrives as a pointer-sized unsigned value, so its width is 32 or 64 bits,
		/// following the process.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Count(out UIntPtr oCount);

		[return: MarshalAs(UnmanagedType.I1)]
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		bool Next();
	}
}
