/*
 * Exposes the COM object registered under the GUID below as a creatable class that reports and
 * sets safety options per interface, with both calls forwarded to the native object.
 */
namespace Melviren.ComponentSystem
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("ca99d99c-702c-447f-9819-ed29eeff1d4c")]
    public class _ObjectSafetyImplClass : ComDefinedInterfacesLib.IMelvirenObjectSafety
    {
        /// <summary>
        /// riid is a raw pointer to an interface ID.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetInterfaceSafetyOptions(IntPtr riid, out long pdwSupportedOptions, out long pdwEnabledOptions);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetInterfaceSafetyOptions(IntPtr riid, long dwOptionSetMask, long dwEnabledOptions);
    }
}
