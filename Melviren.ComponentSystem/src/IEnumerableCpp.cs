/*
 * Declares a COM interface that returns a native enumerator. Because IEnumeratorCpp has MoveNext
 * and Current, C# foreach can iterate it by pattern.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Melviren.ComponentSystem
{
	[ComImport]
	[Guid("496b0abe-cdee-11d3-88e8-00902754c43a")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IEnumerableCpp
	{
		[DispId(4)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		IEnumeratorCpp GetEnumerator();
	}
}
