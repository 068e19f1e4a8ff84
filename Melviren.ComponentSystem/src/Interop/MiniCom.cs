/*
 * Binds the native component system's exports and a few ole32 COM calls, and wraps some of them in
 * managed helpers that turn failure codes into COMException. Creating an object through the Type
 * overload first runs InitializeComponentSystem. That method initializes the component system and,
 * except on Unix, ole32 COM, at most once per thread, tracked by two thread-static flags.
 * SetLoadPath feeds one directory to both path setters, and the environment-variable helpers treat
 * a negative native result as failure.
 */
using System;
using System.Runtime.InteropServices;

namespace Melviren.ComponentSystem.Interop
{
    /// <summary>
    /// Managed entry points into the MiniCom that is loaded by the component system library.
    /// It allows plain C# code to create any COM coclass that is registered with the component system.
    /// It is named "MiniCom" rather than "Marshal" so that it is not confused with the
    /// InteropServices.Marshal class.
    /// </summary>
    public class MiniCom
    {
        [DllImport("ComponentSystem.231.dll", EntryPoint="MelvirenSetRegistryPath")]
        public static extern uint SetRegistryPath([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(BSTRMarshaler))] string iPath);
        [DllImport("ComponentSystem.231.dll", EntryPoint="MelvirenSetExternalSOPath")]
        public static extern uint SetExternalSOPath([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(BSTRMarshaler))] string iPath);
        /// <summary>
        /// oNEntries receives how many entries the returned native pointer arrays hold, and callers
        /// index those arrays with unsafe code.
        /// </summary>
        [DllImport("ComponentSystem.231.dll", EntryPoint="MelvirenGetRegisteredCoClasses")]
        internal unsafe static extern uint GetRegisteredCoClasses([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(BSTRMarshaler))] string iPath, out uint oNEntries,
                                                                       out IntPtr* oProgIDs, out IntPtr** oGuids);
        [DllImport("ComponentSystem.231.dll", EntryPoint="MelvirenGetRuntimeRegisteredCoClasses")]
        internal unsafe static extern uint GetRuntimeRegisteredCoClasses([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(BSTRMarshaler))] string iPath, out uint oNEntries,
                                                                              out IntPtr** oGuids, out IntPtr** oRuntimeTokens);
        [DllImport("ComponentSystem.231.dll", EntryPoint="MelvirenPerformCustomRegistrationForMelvirenRegistry")]
        internal unsafe static extern uint PerformCustomRegistrationForMelvirenRegistry([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(BSTRMarshaler))] string iPath,
                                                                                        Definitions.MelvirenRegAction regMode);
        [DllImport("ComponentSystem.231.dll", EntryPoint="MelvirenRegisterCoClassesByRuntimeToken")]
        internal unsafe static extern uint RegisterCoClassesByRuntimeToken([MarshalAs(UnmanagedType.LPStruct)][In] System.Guid runtimeToken);
        [DllImport("ComponentSystem.231.dll", EntryPoint="MelvirenRegisterCoClasses")]
        private static extern uint RegisterCoClasses([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(BSTRMarshaler))] string iPath);
        /// <summary>
        /// LPStruct passes each Guid as a pointer to a copy, matching REFCLSID and REFIID. A null
        /// pUnkOuter goes across as a null pointer, and on success ppv holds an interface pointer
        /// carrying a reference that the caller must release.
        /// </summary>
        [DllImport("ComponentSystem.231.dll", EntryPoint="MelvirenCoCreateInstance")]
        public static extern uint MelvirenCoCreateInstance(
                                        [MarshalAs(UnmanagedType.LPStruct)][In] System.Guid rclsid,
                                        [MarshalAs(UnmanagedType.IUnknown)][In] object pUnkOuter,
                                        uint dwClsContext,
                                        [MarshalAs(UnmanagedType.LPStruct)][In] System.Guid riid,
                                        out System.IntPtr ppv);
        /// <summary>
        /// Same signature as the component-system call above, but resolved by ole32 instead of the
        /// component system.
        /// </summary>
        [DllImport("ole32.dll", EntryPoint="CoCreateInstance")]
        public static extern uint CoCreateInstance([MarshalAs(UnmanagedType.LPStruct)][In] System.Guid rclsid,
                                                [MarshalAs(UnmanagedType.IUnknown)][In]object pUnkOuter,
                                                uint dwClsContext,
                                                [MarshalAs(UnmanagedType.LPStruct)][In]System.Guid riid,
                                                out System.IntPtr ppv);
        [DllImport("ComponentSystem.231.dll", EntryPoint="MelvirenCoInitialize")]
        public static extern uint MelvirenCoInitialize(IntPtr pvoid);
        [DllImport("ComponentSystem.231.dll", EntryPoint="MelvirenCoUninitialize")]
        public static extern uint MelvirenCoUninitialize();
        [DllImport("ole32.dll", EntryPoint="CoInitialize")]
        public static extern uint CoInitialize(IntPtr pvoid);
        /// <summary>
        /// The delegate is marshaled as a native function pointer, which stays valid only while the
        /// delegate object is alive. The caller must therefore keep a reference to it for as long
        /// as native code may call back.
        /// </summary>
        [DllImport("ComponentSystem.231.dll", EntryPoint="MelvirenCoInitializeManaged")]
        public static extern uint MelvirenCoInitializeManaged([MarshalAs(UnmanagedType.FunctionPtr)] Definitions.ClrCoCreateInstanceDelegate pvoid);
        /// <summary>
        /// ref Guid passes the address of the caller's Guid, so both ids must be variables.
        /// </summary>
        [DllImport("ComponentSystem.231.dll", EntryPoint="MelvirenCoGetClassObject")]
        public static extern uint MelvirenCoGetClassObject(ref Guid rclsid, uint dwClsContext, IntPtr si, ref Guid riid, out IntPtr ppv);
        [DllImport("ole32.dll", EntryPoint="CoGetClassObject")]
        public static extern uint CoGetClassObject(ref Guid rclsid, uint dwClsContext, IntPtr si, ref Guid riid, out IntPtr ppv);
        [DllImport("ComponentSystem.231.dll", EntryPoint="MelvirenSetEventHandler")]
        public static extern uint SetEventHandler([MarshalAs(UnmanagedType.IUnknown)][In] object pCppEvent);
        [DllImport("ComponentSystem.231.dll", EntryPoint="MelvirenSetRegistryLoadConfiguration")]
        public static extern uint MelvirenSetRegistryLoadConfiguration(MELVIRENRegistryLoadConfig registryLoadConfig);
        /// <summary>
        /// Private; the public GetEnvironmentVariableFromCRuntime(string) overload wraps it, and
        /// the value comes back as a BSTR converted to a managed string.
        /// </summary>
        [DllImport("ComponentSystem.231.dll", EntryPoint = "MelvirenGetEnvironmentVariableFromCRuntime")]
        private static extern int GetEnvironmentVariableFromCRuntime([MarshalAs(UnmanagedType.BStr)]string name, [MarshalAs(UnmanagedType.BStr)]out string value);
        [DllImport("ComponentSystem.231.dll", EntryPoint = "MelvirenSetEnvironmentVariableForCRuntime")]
        public static extern int SetEnvironmentVariableForCRuntimeInternal([MarshalAs(UnmanagedType.BStr)] string name, [MarshalAs(UnmanagedType.BStr)] string value);
        /// <summary>
        /// The same directory goes to both the registry path setter and the external shared-object
        /// path setter. Both uint results are discarded, so a failing path is not reported here.
        /// </summary>
        public static void SetLoadPath(string iPath)
        {
            SetRegistryPath(iPath);
            SetExternalSOPath(iPath);
        }

        /// <summary>
        /// Flags enum: All (3) is Txt (1) combined with MelvirenRegistry (2), so values can be
        /// OR-ed together and tested bit by bit.
        /// </summary>
        [Flags]
        public enum MELVIRENRegistryLoadConfig
        {
            /// <summary>
            /// None is 0, so a bitwise test against None is always 0; check for None with equality
            /// instead.
            /// </summary>
            MELMEDEX_RegistryLoadConfig_None       = 0,
            MELMEDEX_RegistryLoadConfig_Txt        = 1,
            MELMEDEX_RegistryLoadConfig_MelvirenRegistry= 2,
            MELMEDEX_RegistryLoadConfig_All        = 3,
        }
        /// <summary>
        /// [ThreadStatic] gives each thread its own copy starting at false, so each thread runs its
        /// own initialization in InitializeComponentSystem.
        /// </summary>
        [ThreadStatic]
        private static bool coinitialized;

        [ThreadStatic]
        private static bool coinitializedMiniCom;

        /// <summary>
        /// A static constructor runs once, on whichever thread first touches the type, so these
        /// assignments reach only that thread's copies. Other threads rely on the default false,
        /// which is the same value.
        /// </summary>
        static MiniCom()
        {
            coinitialized = false;
            coinitializedMiniCom = false;
        }

        /// <summary>
        /// Component-system initialization runs first and on every platform, while the ole32 step
        /// follows only when the platform is neither Unix nor the value 128. The
        /// MelvirenCoInitialize status is ignored and the flag is set regardless.
        /// </summary>
        internal static void InitializeComponentSystem()
        {
            if (! coinitializedMiniCom)
            {
                MelvirenCoInitialize(IntPtr.Zero);
                coinitializedMiniCom = true;
            }

            if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == (PlatformID)128)
            {
                return;
            }
            if (!coinitialized)
            {
                // The flag is set whatever CoInitialize returns, so a failed or already-initialized
                // CoInitialize is not retried on this thread.
                CoInitialize(IntPtr.Zero);
                coinitialized = true;
            }
        }

        /// <summary>
        /// With aggr zero, hr starts as CLASS_E_NOAGGREGATION, so the aggregated call is skipped
        /// and the plain call runs. With aggr set and a class that refuses aggregation, the plain
        /// call retries without the outer object. Any other result from the first call is kept as
        /// is.
        /// </summary>
        public static IntPtr MelvirenCoCreateInstance(Type classType, IntPtr aggr)
        {
            const uint CLASS_E_NOAGGREGATION = 0x80040110;
            InitializeComponentSystem();
            IntPtr createdUnk = IntPtr.Zero;
            uint hr = CLASS_E_NOAGGREGATION;
            if (aggr != IntPtr.Zero)
            {
                // GetObjectForIUnknown wraps the outer pointer in a runtime callable wrapper, and
                // the IUnknown marshaling turns it back into an interface pointer for the native
                // call.
                hr = MelvirenCoCreateInstance(
                    classType.GUID,
                    Marshal.GetObjectForIUnknown(aggr),
                    Definitions.CLSCTX_INPROC_SERVER,
                    Definitions.IID_IMelvirenUnknown,
                    out createdUnk);
            }

            if (hr == CLASS_E_NOAGGREGATION)
            {
                hr = MelvirenCoCreateInstance(
				classType.GUID,
				null,
				Definitions.CLSCTX_INPROC_SERVER,
				Definitions.IID_IMelvirenUnknown,
				out createdUnk);
            }

            if (hr != Definitions.S_OK)
            {
                // hr is printed in hex, so 0x80004005 shows as 80004005. In an unchecked context
                // the (int) cast keeps the bits, giving a negative ErrorCode.
                throw new COMException(String.Format("Failed to create object {0}, error code hres: {1}", classType.GUID, hr.ToString("X")), (int) hr);
            }

            // The caller receives a raw interface pointer holding one reference and must release
            // it.
            return createdUnk;
        }
        /// <summary>
		/// Gets the value of the specified environment variable in the context of the C Runtime.
		/// </summary>
		/// <param name="name">The name of the environment variable.</param>
		/// <returns>The value of the specified environment variable, or null if the variable is not found.</returns>
		public static string GetEnvironmentVariableFromCRuntime(string name)
        {
            string result;
            // Only a negative return throws; zero and positive values both return result as is.
            int retVal = GetEnvironmentVariableFromCRuntime(name, out result);
            if (retVal < 0)
                throw new COMException("GetEnvironmentVariableFromCRuntime failed with code " + retVal, retVal);

            return result;
        }

        /// <summary>
        /// Sets the given value as an environment variable in the context of the C Runtime.
        /// </summary>
        /// <param name="name">The name of the environment variable.</param>
        /// <param name="value">The value of the environment variable.</param>
        public static void SetEnvironmentVariableForCRuntime(string name, string value)
        {
            // As with the getter, only negative results throw, and the native code becomes the
            // COMException ErrorCode.
            int retVal = SetEnvironmentVariableForCRuntimeInternal(name, value);
            if (retVal < 0 )
                throw new COMException("SetEnvironmentVariableForCRuntimeInternal failed with code " + retVal, retVal);
        }
    }
}
