/*
 * A creatable COM class that implements three error-information interfaces. It has paired Get and
 * Set methods for an error's GUID, source, description, help file and help context, plus
 * InterfaceSupportsErrorInfo. No member uses PreserveSig, so any failing HRESULT becomes an
 * exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComDefinedInterfacesLib;

namespace Melviren.ComponentSystem
{
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("f8b1fff7-2232-4990-8cad-68e41d984889")]
	public class _ErrorInfoImplClass : IMelvirenErrorInfo, IMelvirenSupportErrorInfo, IMelvirenCreateErrorInfo
	{

		/// <summary>
		/// riid is a raw pointer, so the caller supplies unmanaged memory for the GUID.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetGUID([In] IntPtr riid);



		/// <summary>
		/// The returned BSTR is converted to a managed string, and the same holds for the
		/// description and help file getters.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetSource([MarshalAs(UnmanagedType.BStr)] out string pBstrSource);


		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetDescription([MarshalAs(UnmanagedType.BStr)] out string pBstrDescription);


		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetHelpFile([MarshalAs(UnmanagedType.BStr)] out string pBstrHelpFile);


		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetHelpContext(out uint pdwHelpContext);


		/// <summary>
		/// This method returns nothing, so its only answer is the HRESULT: a failure code throws
		/// and any success code returns normally.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void InterfaceSupportsErrorInfo([In] IntPtr riid);


		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetGUID([In] IntPtr riid);


		/// <summary>
		/// Takes a raw native string pointer instead of a marshaled string, so the caller must
		/// create the native string itself and keep it valid during the call. The same holds for
		/// SetDescription and SetHelpFile.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetSource([In] IntPtr szSource);


		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetDescription([In] IntPtr szDescription);


		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetHelpFile([In] IntPtr szHelpFile);


		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetHelpContext([In] uint dwHelpContext);
	}
}
