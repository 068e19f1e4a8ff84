using System;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using Melviren.ComponentSystem;
using Melviren.ComponentSystem.Interop;

namespace Melviren.ComponentSystem.Examples
{
    /// <summary>
    /// Serves the component system's objects to other processes through .NET Remoting, and uses
    /// them from a client:
    ///   server PORT                    serves until it is stopped
    ///   client PORT [ITEM...]          server-activated: one shared list and record
    ///   client-activated PORT [ITEM...] fresh server objects for this client
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2 || !new[] { "server", "client", "client-activated" }.Contains(args[0]))
            {
                Console.Error.WriteLine("usage: RemotingExample server|client|client-activated PORT [ITEM...]");
                return 2;
            }
            string mode = args[0];
            var remote = new RemotingConfig();
            remote.IP = "localhost";
            remote.Port = int.Parse(args[1]);
            // Mono's TcpChannel is not securable, so RegisterPort, which asks for ensureSecurity,
            // throws there: the channel is registered here without it.
            remote.Chan = mode == "server" ? new TcpChannel(remote.Port) : new TcpChannel();
            ChannelServices.RegisterChannel(remote.Chan, false);
            using (remote)
            {
                if (mode == "server")
                {
                    RegisterRemotableClasses.ServerSideServerAct();
                    RegisterRemotableClasses.ServerSideClientAct();
                    Console.WriteLine("Serving on " + remote.URLPrefix + " until stopped.");
                    Thread.Sleep(Timeout.Infinite);
                }

                if (mode == "client")
                    RegisterRemotableClasses.ClientSideServerAct(remote);
                else
                    RegisterRemotableClasses.ClientSideClientAct(remote);

                var list = new VariantCollRemotableClass();
                var record = new EventInfoCppImplRemotableClass();
                string[] items = args.Skip(2).ToArray();
                foreach (string item in items)
                    list.Add(item);
                record.Name = "ItemsAdded";
                record.Source = mode;
                record.Topic = string.Join(",", items);

                Console.WriteLine("Count: " + list.Count);
                for (int i = 0; i < list.Count; i++)
                    Console.WriteLine("  [" + i + "] " + list[i]);
                Console.WriteLine("Record: Name=" + record.Name + " Source=" + record.Source + " Topic=" + record.Topic);
            }
            return 0;
        }
    }
}
