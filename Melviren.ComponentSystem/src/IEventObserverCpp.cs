/*
 * Declares a native callback that receives an IEventInfoCpp as an interface pointer. A failing
 * HRESULT from Receive is thrown as an exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Melviren.ComponentSystem
{
	[ComImport]
	[Guid("4e1b91e7-d09d-4955-b0a1-782e6e2111bc")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IEventObserverCpp
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Receive([In][MarshalAs(UnmanagedType.Interface)] IEventInfoCpp iInfo);
	}
}
