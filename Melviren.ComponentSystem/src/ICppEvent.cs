/*
 * Declares how managed code calls an object implementing a native COM event sink. It uses
 * IUnknown-based dispatch, so the runtime calls each member by vtable slot. Every string argument
 * crosses as a BSTR, which the interop marshaler allocates for the call and frees after it. Each
 * message kind has a short form taking name, source and text, and a _1 form taking extra strings
 * and a visibility value; PublishMessage instead takes the kind as an argument. Slots follow
 * declaration order, so members must not be reordered, inserted or removed unless the native
 * interface changes the same way.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Melviren.ComponentSystem
{
	/// <summary>
	/// Event sink of the component system: each Publish member sends one message of its kind. The
	/// _1 variants add details, debugDetails, helpId and messageVisibility.
	/// </summary>
	[ComImport]
	[Guid("6e3f1a1d-5af6-4420-bf17-1b78bccc207a")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ICppEvent
	{
		/// <summary>
		/// The message kind is passed in msgType rather than fixed by the method name, so this one
		/// slot can send any value of CppEventMessageType.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void PublishMessage([In] CppEventMessageType msgType, [In][MarshalAs(UnmanagedType.BStr)] string eventName, [In][MarshalAs(UnmanagedType.BStr)] string eventSource, [In][MarshalAs(UnmanagedType.BStr)] string message);

		/// <summary>
		/// This is the only _1 form that takes forceDpPrefix; every other _1 form ends at
		/// messageVisibility. messageVisibility is typed with the same enum as msgType, so both
		/// take the same set of values.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void PublishMessage_1([In] CppEventMessageType msgType, [In][MarshalAs(UnmanagedType.BStr)] string eventName, [In][MarshalAs(UnmanagedType.BStr)] string eventSource, [In][MarshalAs(UnmanagedType.BStr)] string message, [In][MarshalAs(UnmanagedType.BStr)] string details, [In][MarshalAs(UnmanagedType.BStr)] string debugDetails, [In][MarshalAs(UnmanagedType.BStr)] string helpId, [In] CppEventMessageType messageVisibility, [In] CppEventForceDpPrefix forceDpPrefix);

		/// <summary>
		/// Error kind with the kind fixed by the slot. A null string argument crosses as a null
		/// BSTR pointer, not as an empty BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void PublishError([In][MarshalAs(UnmanagedType.BStr)] string eventName, [In][MarshalAs(UnmanagedType.BStr)] string eventSource, [In][MarshalAs(UnmanagedType.BStr)] string message);

		/// <summary>
		/// details, debugDetails and helpId are three extra BSTRs in this fixed order. Swapping two
		/// string arguments still compiles, so the order has to be checked by hand.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void PublishError_1([In][MarshalAs(UnmanagedType.BStr)] string eventName, [In][MarshalAs(UnmanagedType.BStr)] string eventSource, [In][MarshalAs(UnmanagedType.BStr)] string message, [In][MarshalAs(UnmanagedType.BStr)] string details, [In][MarshalAs(UnmanagedType.BStr)] string debugDetails, [In][MarshalAs(UnmanagedType.BStr)] string helpId, [In] CppEventMessageType messageVisibility);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void PublishWarning([In][MarshalAs(UnmanagedType.BStr)] string eventName, [In][MarshalAs(UnmanagedType.BStr)] string eventSource, [In][MarshalAs(UnmanagedType.BStr)] string message);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void PublishWarning_1([In][MarshalAs(UnmanagedType.BStr)] string eventName, [In][MarshalAs(UnmanagedType.BStr)] string eventSource, [In][MarshalAs(UnmanagedType.BStr)] string message, [In][MarshalAs(UnmanagedType.BStr)] string details, [In][MarshalAs(UnmanagedType.BStr)] string debugDetails, [In][MarshalAs(UnmanagedType.BStr)] string helpId, [In] CppEventMessageType messageVisibility);

		/// <summary>
		/// Fatal has its own slot, separate from PublishError; the two are not interchangeable on
		/// the native side.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void PublishFatal([In][MarshalAs(UnmanagedType.BStr)] string eventName, [In][MarshalAs(UnmanagedType.BStr)] string eventSource, [In][MarshalAs(UnmanagedType.BStr)] string message);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void PublishFatal_1([In][MarshalAs(UnmanagedType.BStr)] string eventName, [In][MarshalAs(UnmanagedType.BStr)] string eventSource, [In][MarshalAs(UnmanagedType.BStr)] string message, [In][MarshalAs(UnmanagedType.BStr)] string details, [In][MarshalAs(UnmanagedType.BStr)] string debugDetails, [In][MarshalAs(UnmanagedType.BStr)] string helpId, [In] CppEventMessageType messageVisibility);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void PublishDebug([In][MarshalAs(UnmanagedType.BStr)] string eventName, [In][MarshalAs(UnmanagedType.BStr)] string eventSource, [In][MarshalAs(UnmanagedType.BStr)] string message);

		/// <summary>
		/// Debug messages take the same extended arguments as the other kinds, including a
		/// visibility value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void PublishDebug_1([In][MarshalAs(UnmanagedType.BStr)] string eventName, [In][MarshalAs(UnmanagedType.BStr)] string eventSource, [In][MarshalAs(UnmanagedType.BStr)] string message, [In][MarshalAs(UnmanagedType.BStr)] string details, [In][MarshalAs(UnmanagedType.BStr)] string debugDetails, [In][MarshalAs(UnmanagedType.BStr)] string helpId, [In] CppEventMessageType messageVisibility);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void PublishInfo([In][MarshalAs(UnmanagedType.BStr)] string eventName, [In][MarshalAs(UnmanagedType.BStr)] string eventSource, [In][MarshalAs(UnmanagedType.BStr)] string message);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void PublishInfo_1([In][MarshalAs(UnmanagedType.BStr)] string eventName, [In][MarshalAs(UnmanagedType.BStr)] string eventSource, [In][MarshalAs(UnmanagedType.BStr)] string message, [In][MarshalAs(UnmanagedType.BStr)] string details, [In][MarshalAs(UnmanagedType.BStr)] string debugDetails, [In][MarshalAs(UnmanagedType.BStr)] string helpId, [In] CppEventMessageType messageVisibility);

		/// <summary>
		/// Progress is carried only as text in message; no slot here takes a numeric percentage.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void PublishProgress([In][MarshalAs(UnmanagedType.BStr)] string eventName, [In][MarshalAs(UnmanagedType.BStr)] string eventSource, [In][MarshalAs(UnmanagedType.BStr)] string message);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void PublishProgress_1([In][MarshalAs(UnmanagedType.BStr)] string eventName, [In][MarshalAs(UnmanagedType.BStr)] string eventSource, [In][MarshalAs(UnmanagedType.BStr)] string message, [In][MarshalAs(UnmanagedType.BStr)] string details, [In][MarshalAs(UnmanagedType.BStr)] string debugDetails, [In][MarshalAs(UnmanagedType.BStr)] string helpId, [In] CppEventMessageType messageVisibility);

		/// <summary>
		/// This is the last slot, and it has no _1 form. Its third argument is subsystem instead of
		/// message. A member added after it takes the next vtable slot, which the native object
		/// must also provide.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void PublishFramework([In][MarshalAs(UnmanagedType.BStr)] string eventName, [In][MarshalAs(UnmanagedType.BStr)] string eventSource, [In][MarshalAs(UnmanagedType.BStr)] string subsystem);
	}
}
