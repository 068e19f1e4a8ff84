using System;
using System.Runtime.InteropServices;

namespace Melviren.ComponentSystem.Interop
{
    /// <summary>
    /// Constants, enums and delegates that the MiniCom entry points take.
    /// </summary>
    public class Definitions
    {
        public const uint S_OK = 0;

        public const uint CLSCTX_INPROC_SERVER = 0x1;

        /// <summary>
        /// IID_IUnknown; every object is first handed out through this interface.
        /// </summary>
        public static readonly Guid IID_IMelvirenUnknown = new Guid("00000000-0000-0000-C000-000000000046");

        /// <summary>
        /// What PerformCustomRegistrationForMelvirenRegistry does with the classes it finds.
        /// </summary>
        public enum MelvirenRegAction
        {
            Register = 0,
            Unregister = 1,
        }

        /// <summary>
        /// The managed creation callback handed to MelvirenCoInitializeManaged; its arguments follow
        /// MelvirenCoCreateInstance, with the GUIDs by reference as REFCLSID and REFIID.
        /// </summary>
        public delegate uint ClrCoCreateInstanceDelegate([In] ref Guid rclsid,
                                                         IntPtr pUnkOuter,
                                                         uint dwClsContext,
                                                         [In] ref Guid riid,
                                                         out IntPtr ppv);
    }
}
