/*
 * Tests the remoting configuration and the remotable wrappers. A secured port is refused first.
 * Then an example server is launched on a free port and its objects are reached through
 * transparent proxies. Server activation shares one collection between proxies, and client
 * activation gives each new object its own state. The second test calls the wrappers directly and
 * checks that every call, its arguments and any changes reach the wrapped objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using ComDefinedInterfacesLib;
using Melviren.ComponentSystem;
using Melviren.ComponentSystem.Interop;
using Xunit;

namespace Melviren.ComponentSystem.Tests
{
    public class RemotingTests
    {
        private static int FreePort()
        {
            // Port 0 lets the OS choose a free port, and the listener is stopped at once so the
            // server process can bind to it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void RemotingCarriesCallsToTheServersNativeObjects()
        {
            // Mono's TcpChannel is not securable, so RegisterPort fails and leaves nothing to dispose.
            var refused = new RemotingConfig();
            Assert.Throws<RemotingException>(() => refused.RegisterPort(true));
            refused.Dispose();

            var remote = new RemotingConfig();
            remote.Port = FreePort();
            string example = Path.Combine(Path.GetDirectoryName(typeof(RemotingTests).Assembly.Location), "RemotingExample.exe");
            // The example runs under mono with "server" and the port as arguments. Its standard
            // output is redirected so the test can wait until it is ready.
            var start = new ProcessStartInfo("mono", "\"" + example + "\" server " + remote.Port);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process server = Process.Start(start))
            {
                try
                {
                    string line;
                    // Lines are read until one starts with "Serving". A null line means the output
                    // ended before that, and the next assertion fails.
                    do
                        line = server.StandardOutput.ReadLine();
                    while (line != null && !line.StartsWith("Serving"));
                    Assert.NotNull(line);
                    // The client channel is registered with ensureSecurity false.
                    remote.Chan = new TcpChannel();
                    ChannelServices.RegisterChannel(remote.Chan, false);

                    VariantCollRemotableClass shared = remote.ServerActivation<VariantCollRemotableClass>();
                    Assert.True(RemotingServices.IsTransparentProxy(shared));
                    shared.Add("first");
                    shared.Add(2.5);
                    // A second server-activated proxy already sees two items, so both proxies
                    // reach the same server collection.
                    Assert.Equal(2, remote.ServerActivation<VariantCollRemotableClass>().Count);
                    Assert.Equal(2.5, shared[1]);

                    // After client activation is registered, new gives a proxy to a fresh server
                    // object. It starts empty, and adding to it leaves the shared collection at
                    // two items.
                    RegisterRemotableClasses.ClientSideClientAct(remote);
                    var own = new VariantCollRemotableClass();
                    Assert.True(RemotingServices.IsTransparentProxy(own));
                    Assert.Equal(0, own.Count);
                    own.Add("mine");
                    Assert.Equal("mine", own[0]);
                    Assert.Equal(2, shared.Count);
                }
                finally
                {
                    // Runs even when an assertion fails, so the server process is ended and the
                    // configuration disposed.
                    server.Kill();
                    remote.Dispose();
                }
            }
        }

        /// <summary>
        /// Keeps what it receives and renames it, so the test can check that the change reaches the
        /// original record.
        /// </summary>
        private class RenamingObserver : IEventObserverCpp
        {
            public IEventInfoCpp Received;
            public string SeenTopic;

            public void Receive(IEventInfoCpp iInfo)
            {
                Received = iInfo;
                SeenTopic = iInfo.Topic;
                iInfo.Name = "renamed";
            }
        }

        /// <summary>
        /// Records each call name in call order. MarshalInterface also writes three bytes so the
        /// stream's size can be checked.
        /// </summary>
        private class StreamMarshal : IMelvirenMarshal
        {
            public List<string> Calls = new List<string>();

            public void GetUnmarshalClass(IntPtr riid, IntPtr pv, IntPtr dwDestContext, IntPtr pvDestContext, IntPtr mshlflags, IntPtr pCid) { Calls.Add("GetUnmarshalClass"); }
            public void GetMarshalSizeMax(IntPtr riid, IntPtr pv, IntPtr dwDestContext, IntPtr pvDestContext, IntPtr mshlflags, IntPtr pSize) { Calls.Add("GetMarshalSizeMax"); }
            public void UnmarshalInterface(IMelvirenStream pStm, IntPtr riid, IntPtr ppv) { Calls.Add("UnmarshalInterface"); }
            public void ReleaseMarshalData(IMelvirenStream pStm) { Calls.Add("ReleaseMarshalData"); }
            public void DisconnectObject(IntPtr dwReserved) { Calls.Add("DisconnectObject"); }

            public void MarshalInterface(IMelvirenStream pStm, IntPtr riid, IntPtr pv, IntPtr dwDestContext, IntPtr pvDestContext, IntPtr mshlflags)
            {
                Calls.Add("MarshalInterface");
                byte[] data = { 1, 2, 3 };
                uint written;
                // Passing data[0] by reference hands the array's start to Write for 3 bytes; the
                // written count is not checked.
                pStm.Write(out data[0], 3, out written);
            }
        }

        [Fact]
        public void WrappersForwardToTheWrappedObjects()
        {
            var coll = new VariantColl();
            var list = new IListCppRemotable(coll);
            list.Add("a");
            // Inserting at 0 puts 1.5 ahead of "a", which moves "a" to index 1.
            list.Insert(0, 1.5);
            Assert.Equal(2, coll.Count);
            Assert.Equal("a", list[1]);
            Assert.Equal(1, list.IndexOf("a"));

            // Enumerates the two items. The third MoveNext is false, and Reset starts again from
            // 1.5.
            var items = new IEnumeratorCppRemotable(list.GetEnumerator());
            Assert.True(items.MoveNext());
            Assert.Equal(1.5, items.Current);
            Assert.True(items.MoveNext());
            Assert.False(items.MoveNext());
            items.Reset();
            Assert.True(items.MoveNext());
            Assert.Equal(1.5, items.Current);

            var record = new EventInfoCppImpl();
            record.Topic = "disk";
            var observer = new RenamingObserver();
            new IEventObserverCppRemotable(observer).Receive(record);
            // The observer gets an IEventInfoCppRemotable wrapper, not the raw record.
            Assert.IsType<IEventInfoCppRemotable>(observer.Received);
            Assert.Equal("disk", observer.SeenTopic);
            Assert.Equal("renamed", record.Name);

            var marshal = new StreamMarshal();
            var wrapper = new IMarshalRemotable(marshal);
            var stream = new MemoryStream();
            wrapper.GetUnmarshalClass(IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            wrapper.GetMarshalSizeMax(IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            wrapper.MarshalInterface(stream, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            wrapper.UnmarshalInterface(stream, IntPtr.Zero, IntPtr.Zero);
            wrapper.ReleaseMarshalData(stream);
            wrapper.DisconnectObject(IntPtr.Zero);
            Assert.Equal(new[] { "GetUnmarshalClass", "GetMarshalSizeMax", "MarshalInterface", "UnmarshalInterface", "ReleaseMarshalData", "DisconnectObject" }, marshal.Calls);
            ulong used;
            // The three bytes written by MarshalInterface through the wrapper show up as the
            // stream's used size.
            stream.GetSizeUsed(out used);
            Assert.Equal(3UL, used);
        }
    }
}
