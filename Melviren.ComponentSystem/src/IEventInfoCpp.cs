/*
 * Declares a COM object that carries three text fields of an event, each read and written as a
 * BSTR. IEventObserverCpp.Receive takes it, and _EventInfoCppImplClass is a creatable class that
 * implements it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Melviren.ComponentSystem
{
	[ComImport]
	[Guid("f1f98028-68fc-4ac8-b43e-7c8c24fee33a")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IEventInfoCpp
	{
		string Name
		{
			// Getters convert the returned BSTR into a managed string and setters pass the string
			// in as a BSTR. A failing HRESULT from either becomes an exception.
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		string Source
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		string Topic
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}
	}
}
