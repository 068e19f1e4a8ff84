/*
 * Declares the native enumerator that IEnumerableCpp returns. foreach calls MoveNext and reads
 * Current while MoveNext returns true.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Melviren.ComponentSystem
{
	[ComImport]
	[Guid("b395fbc1-0680-4e73-919e-f40a2412e57b")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IEnumeratorCpp
	{

		/// <summary>
		/// The native VARIANT is converted to a managed object. Without PreserveSig, a failing
		/// HRESULT is thrown as an exception.
		/// </summary>
		object Current
		{
			[return: MarshalAs(UnmanagedType.Struct)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		/// <summary>
		/// The native result is read as a one-byte bool, not as an HRESULT, so a native failure
		/// cannot raise an exception here.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I1)]
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		bool MoveNext();

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[PreserveSig]
		void Reset();
	}
}
