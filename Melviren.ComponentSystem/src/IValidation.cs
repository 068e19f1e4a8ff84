/*
 * Declares a COM validation service: initialization with polling and waiting, a per-item validity
 * check, and text lookups by item or by list. Every method uses PreserveSig, so no native failure
 * turns into an exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Melviren.ComponentSystem
{
	[ComImport]
	[Guid("4cf7c7ce-7b3c-4c28-8e05-53eede19da44")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IValidation
	{
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void Initialize();

		[PreserveSig]
		[return: MarshalAs(UnmanagedType.I1)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		bool IsInitializing();

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[PreserveSig]
		void WaitForInitialization();

		/// <summary>
		/// The one-byte native result is read as the bool.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		[PreserveSig]
		bool CheckValidity([In] int p_item);

		/// <summary>
		/// The list goes in as a BSTR, and the returned BSTR becomes a managed string whose format
		/// the native side decides.
		/// </summary>
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		string GetValidityByList([In][MarshalAs(UnmanagedType.BStr)] string p_list);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[PreserveSig]
		string GetValiditySource([In] int p_item);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[PreserveSig]
		string GetValidityRequirement([In] int p_item);
	}
}
