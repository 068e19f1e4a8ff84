/*
 * Unit tests, using xUnit, for the component system's managed classes. They cover the double list,
 * the in-memory stream, error info, the event record, object safety options, the MiniCom creation
 * entry points, general validation and the C runtime environment calls. Each test builds its
 * object directly and checks it step by step, so earlier steps set up the state that later asserts
 * depend on. Failures of these COM-style objects surface as COMException, which several asserts
 * expect.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using ComDefinedInterfacesLib;
using Melviren.ComponentSystem;
using Melviren.ComponentSystem.Interop;
using Xunit;

namespace Melviren.ComponentSystem.Tests
{
    public class ComponentTests
    {
        [Fact]
        public void DoubleListKeepsValuesInOrder()
        {
            // Add returns the new item's index. Insert(1, 2.25) gives [1.5, 2.25, 3.0]. Remove of
            // the absent 9.0 leaves the list unchanged without throwing, and RemoveAt(0) then
            // leaves [2.25, 3.0].
            var list = new DoubleColl();
            Assert.Equal(0, list.Add(1.5));
            Assert.Equal(1, list.Add(3.0));
            list.Insert(1, 2.25);
            list.Remove(9.0);
            list.RemoveAt(0);

            Assert.Equal(2, list.Count);
            Assert.Equal(2.25, list[0]);
            Assert.Equal(1, list.IndexOf(3.0));
            Assert.Equal(-1, list.IndexOf(1.5));
            Assert.False(list.Contains(1.5));
            // Out-of-range access throws COMException: reading index 2 with a count of 2, and
            // inserting at 3.
            Assert.Throws<COMException>(() => list[2]);
            Assert.Throws<COMException>(() => list.Insert(3, 0.0));
        }

        private static void Write(IMelvirenStream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            uint written;
            // The first byte is passed by reference as the start of the buffer, so an empty text
            // would make bytes[0] throw before anything is written.
            stream.Write(out bytes[0], (uint)bytes.Length, out written);
            Assert.Equal((uint)bytes.Length, written);
        }

        private static string Read(IMelvirenStream stream, uint count)
        {
            // One spare byte keeps buffer[0] valid even when count is 0. Only the bytes actually
            // read are decoded.
            byte[] buffer = new byte[count + 1];
            uint read;
            stream.Read(out buffer[0], count, out read);
            return Encoding.ASCII.GetString(buffer, 0, (int)read);
        }

        [Fact]
        public void MemoryStreamReadsWritesSeeksAndCopies()
        {
            var stream = new MemoryStream();
            ulong position;
            Write(stream, "hello world");
            // Origin 2 counts from the end: 11 bytes minus 5 gives position 6. Reading 10 then
            // returns only the 5 bytes left.
            stream.Seek(-5, 2, out position);
            Assert.Equal(6UL, position);
            Assert.Equal("world", Read(stream, 10));

            stream.Seek(0, 0, out position);
            IMelvirenStream clone;
            // The clone reads the "J" that was written afterwards through the original, starting
            // from its own position 0. This shows that both streams share the same bytes.
            stream.Clone(out clone);
            Write(stream, "J");
            Assert.Equal("Jello", Read(clone, 5));

            // Growing the stream to 13 pads two zero bytes after "Jello world". The test expects
            // Stat to report type 2 and no name.
            stream.SetSize(13);
            ANSSTATSTG stat;
            stream.Stat(out stat, 0);
            Assert.Equal(2u, stat.type);
            Assert.Equal(13UL, stat.cbSize.QuadPart);
            Assert.Null(stat.pwcsName);

            var target = new MemoryStream();
            ulong read, written, used;
            // Origin 1 is relative to the current position. The write of "J" left the position at
            // 1, so -1 returns to 0, and CopyTo moves all 13 bytes although 100 were allowed.
            stream.Seek(-1, 1, out position);
            stream.CopyTo(target, 100, out read, out written);
            Assert.Equal(13UL, read);
            Assert.Equal(13UL, written);
            target.GetSizeUsed(out used);
            Assert.Equal(13UL, used);
            target.Seek(6, 0, out position);
            // Bytes 6 to 12 of the copy are "world" followed by the two zero bytes of padding.
            Assert.Equal("world\0\0", Read(target, 7));

            // A seek to before the start and any region lock are both refused with COMException.
            Assert.Throws<COMException>(() => stream.Seek(-1, 0, out position));
            Assert.Throws<COMException>(() => stream.LockRegion(0, 1, 1));
        }

        [Fact]
        public void ErrorInfoReadsBackWhatIsSet()
        {
            var error = new ErrorInfoImpl();
            Guid iid = Guid.NewGuid();
            // 16 bytes hold one Guid. The GUID goes in and comes back through this native buffer,
            // which the finally block frees along with the description string.
            IntPtr guid = Marshal.AllocHGlobal(16);
            IntPtr description = Marshal.StringToHGlobalUni("disk full");
            try
            {
                string text;
                error.GetDescription(out text);
                // Before SetDescription is called, the description reads back as null.
                Assert.Null(text);

                Marshal.StructureToPtr(iid, guid, false);
                error.SetGUID(guid);
                error.SetDescription(description);
                error.SetHelpContext(17);
                // InterfaceSupportsErrorInfo succeeds for the GUID that was just set and throws
                // COMException for any other, as checked at the end.
                error.InterfaceSupportsErrorInfo(guid);

                error.GetDescription(out text);
                Assert.Equal("disk full", text);
                uint context;
                error.GetHelpContext(out context);
                Assert.Equal(17u, context);
                // The buffer is cleared to Guid.Empty first, so the assert passes only if GetGUID
                // writes the stored value.
                Marshal.StructureToPtr(Guid.Empty, guid, false);
                error.GetGUID(guid);
                Assert.Equal(iid, Marshal.PtrToStructure<Guid>(guid));

                Marshal.StructureToPtr(Guid.NewGuid(), guid, false);
                Assert.Throws<COMException>(() => error.InterfaceSupportsErrorInfo(guid));
            }
            finally
            {
                Marshal.FreeHGlobal(guid);
                Marshal.FreeHGlobal(description);
            }
        }

        [Fact]
        public void EventRecordKeepsItsFields()
        {
            // Fields that were never set read back as null, and setting Name and Topic leaves
            // Source untouched.
            IEventInfoCpp info = new EventInfoCppImpl();
            Assert.Null(info.Topic);
            info.Name = "Saved";
            info.Topic = "Files";
            Assert.Equal("Saved", info.Name);
            Assert.Equal("Files", info.Topic);
            Assert.Null(info.Source);
        }

        [Fact]
        public void ObjectSafetySetsOnlyMaskedSupportedOptions()
        {
            var safety = new ObjectSafetyImpl();
            long supported, enabled;
            // Only bits inside the mask change. Mask 3 with value 1 gives enabled 1; then mask 2
            // with value 3 adds only bit 2, giving 3.
            safety.SetInterfaceSafetyOptions(IntPtr.Zero, 3, 1);
            safety.SetInterfaceSafetyOptions(IntPtr.Zero, 2, 3);
            safety.GetInterfaceSafetyOptions(IntPtr.Zero, out supported, out enabled);
            Assert.Equal(3, supported);
            Assert.Equal(3, enabled);

            // Bit 4 lies outside the supported options 3, so the call throws COMException.
            Assert.Throws<COMException>(() => safety.SetInterfaceSafetyOptions(IntPtr.Zero, 4, 4));

            var extended = new IObjectSafetyExtRemotable(new ObjectSafetyImpl());
            // Setting the supported options to 6 admits bit 4 but not bit 1. Enabling 4 therefore
            // gives 4, and asking for 1 throws.
            extended.SetSupportedOptions((IntPtr)6);
            Assert.Equal((IntPtr)6, extended.GetSupportedOptions());
            extended.SetInterfaceSafetyOptions(IntPtr.Zero, 4, 4);
            extended.GetInterfaceSafetyOptions(IntPtr.Zero, out supported, out enabled);
            Assert.Equal(6, supported);
            Assert.Equal(4, enabled);
            Assert.Throws<COMException>(() => extended.SetInterfaceSafetyOptions(IntPtr.Zero, 1, 1));
        }

        /// <summary>
        /// Local definition of the standard IClassFactory. For an IUnknown-based interface, its two
        /// members must stay in this order to match the vtable.
        /// </summary>
        [ComImport]
        [Guid("00000001-0000-0000-C000-000000000046")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IClassFactory
        {
            void CreateInstance([MarshalAs(UnmanagedType.IUnknown)] object outer, ref Guid riid, out IntPtr ppv);
            void LockServer(bool fLock);
        }

        [Fact]
        public void MiniComCreatesThroughClassFactoriesAndTheManagedCallback()
        {
            Guid clsid = typeof(DoubleColl).GUID, iid = typeof(IClassFactory).GUID, list = typeof(IListDoubleCpp).GUID;
            IntPtr created;
            // Class object lookup for DoubleColl's CLSID returns an IClassFactory pointer. A list
            // is then created through it and used as IListDoubleCpp.
            Assert.Equal(Definitions.S_OK, MiniCom.MelvirenCoGetClassObject(ref clsid, Definitions.CLSCTX_INPROC_SERVER, IntPtr.Zero, ref iid, out created));
            var factory = (IClassFactory)Marshal.GetObjectForIUnknown(created);
            factory.CreateInstance(null, ref list, out created);
            var doubles = (IListDoubleCpp)Marshal.GetObjectForIUnknown(created);
            doubles.Add(4.5);
            Assert.Equal(4.5, doubles[0]);

            Guid unknown = Guid.NewGuid();
            // Before this test registers a callback, an unknown CLSID fails with 0x80040154.
            Assert.Equal(0x80040154u, MiniCom.MelvirenCoCreateInstance(unknown, null, Definitions.CLSCTX_INPROC_SERVER, Definitions.IID_IMelvirenUnknown, out created));
            Guid asked = Guid.Empty;
            IntPtr seenOuter = IntPtr.Zero, aggregator = Marshal.GetIUnknownForObject(new object());
            var made = new object();
            Definitions.ClrCoCreateInstanceDelegate callback = (ref Guid rclsid, IntPtr outer, uint context, ref Guid riid, out IntPtr ppv) =>
            {
                asked = rclsid;
                seenOuter = outer;
                ppv = Marshal.GetIUnknownForObject(made);
                return Definitions.S_OK;
            };
            // After registration, the same unknown CLSID succeeds: the callback receives the CLSID
            // and outer pointer, and its ppv comes back as created.
            MiniCom.MelvirenCoInitializeManaged(callback);
            try
            {
                Assert.Equal(Definitions.S_OK, MiniCom.MelvirenCoCreateInstance(unknown, null, Definitions.CLSCTX_INPROC_SERVER, Definitions.IID_IMelvirenUnknown, out created));
                Assert.Equal(unknown, asked);
                Assert.Same(made, Marshal.GetObjectForIUnknown(created));
                // The overload taking a Type and an outer pointer also goes through the callback.
                // It passes the type's GUID as CLSID and the aggregator as outer.
                Assert.Same(made, Marshal.GetObjectForIUnknown(MiniCom.MelvirenCoCreateInstance(typeof(ComponentTests), aggregator)));
                Assert.Equal(typeof(ComponentTests).GUID, asked);
                Assert.Equal(aggregator, seenOuter);
            }
            finally
            {
                // Registering null is meant to clear the callback for later tests. GC.KeepAlive
                // keeps the delegate reachable until that call has run.
                MiniCom.MelvirenCoInitializeManaged(null);
                GC.KeepAlive(callback);
            }
        }

        [Fact]
        public void ValidationRefusesEveryItem()
        {
            // The test waits after Initialize, so IsInitializing is false. Every validity query
            // then refuses: false for a single item, and empty strings for a list and for a
            // requirement.
            var validation = new GeneralValidation();
            validation.Initialize();
            validation.WaitForInitialization();
            Assert.False(validation.IsInitializing());
            Assert.False(validation.CheckValidity(1));
            Assert.Equal("", validation.GetValidityByList("1,2,3"));
            Assert.Equal("", validation.GetValidityRequirement(1));
        }

        [Fact]
        public void EnvironmentOfTheCRuntime()
        {
            // A value containing a non-ASCII character round-trips. Setting null removes the
            // variable so reading gives null, and an empty name throws COMException.
            MiniCom.SetEnvironmentVariableForCRuntime("MELVIREN_TEST_VARIABLE", "value \u00e9");
            Assert.Equal("value \u00e9", MiniCom.GetEnvironmentVariableFromCRuntime("MELVIREN_TEST_VARIABLE"));
            MiniCom.SetEnvironmentVariableForCRuntime("MELVIREN_TEST_VARIABLE", null);
            Assert.Null(MiniCom.GetEnvironmentVariableFromCRuntime("MELVIREN_TEST_VARIABLE"));
            Assert.Throws<COMException>(() => MiniCom.SetEnvironmentVariableForCRuntime("", "x"));
        }
    }
}
