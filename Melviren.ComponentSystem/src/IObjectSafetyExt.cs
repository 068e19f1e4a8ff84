/*
 * Declares a COM interface that gets and sets per-interface safety option bits. It also reads and
 * writes a supported-options value held as a pointer-sized integer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComDefinedInterfacesLib;

namespace Melviren.ComponentSystem
{
	/// <summary>
	/// The IMelvirenObjectSafety slots come before these four members in the vtable.
	/// </summary>
	[ComImport]
	[Guid("9e91a4da-653a-44c6-855b-70f4813ba08e")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IObjectSafetyExt : IMelvirenObjectSafety
	{
		/// <summary>
		/// riid is a raw pointer to an interface ID, so the caller must place that ID in unmanaged
		/// memory. Failing HRESULTs from this method and the setter become exceptions.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetInterfaceSafetyOptions(IntPtr riid, out long pdwSupportedOptions, out long pdwEnabledOptions);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetInterfaceSafetyOptions(IntPtr riid, long dwOptionSetMask, long dwEnabledOptions);

		/// <summary>
		/// Under PreserveSig the supported options come back and go in as pointer-sized values,
		/// with no HRESULT check.
		/// </summary>
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		IntPtr GetSupportedOptions();

		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void SetSupportedOptions([In] IntPtr iSupport);
	}
}
