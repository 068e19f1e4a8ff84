/*
 * A creatable COM class that implements IValidation: new _GeneralValidationClass() creates the
 * native object by the class Guid, and each extern member calls the matching interface slot. Every
 * member keeps PreserveSig, so results come back raw and native failures never raise exceptions.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Melviren.ComponentSystem
{
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("5cb1b843-8af0-4582-8e3e-1f0a4ef6e024")]
	public class _GeneralValidationClass : IValidation
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[PreserveSig]
		public virtual extern void Initialize();

		/// <summary>
		/// The one-byte native value is read as the bool, as in CheckValidity.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I1)]
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern bool IsInitializing();

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[PreserveSig]
		public virtual extern void WaitForInitialization();

		[PreserveSig]
		[return: MarshalAs(UnmanagedType.I1)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern bool CheckValidity([In] int p_item);

		/// <summary>
		/// The input string is sent as a BSTR, and the returned BSTR is converted to a managed
		/// string.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[PreserveSig]
		public virtual extern string GetValidityByList([In][MarshalAs(UnmanagedType.BStr)] string p_list);

		/// <summary>
		/// The source and requirement text for one item come back as BSTRs converted to strings.
		/// </summary>
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern string GetValiditySource([In] int p_item);

		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[PreserveSig]
		public virtual extern string GetValidityRequirement([In] int p_item);
	}
}
