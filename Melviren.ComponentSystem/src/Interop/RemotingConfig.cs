/*
 * Holds the address of a .NET Remoting TCP endpoint and uses it both to register a TCP channel and
 * to get proxies for server objects. Proxy URLs take the form URLPrefix/TypeFullName. Port starts
 * at -1, so a server must set Port before calling RegisterPort(false), and Dispose unregisters
 * whichever channel RegisterPort last stored.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace Melviren.ComponentSystem.Interop
{
    public class RemotingConfig : IDisposable
    {

        public string IP
        {
            get { return _ip; }
            set { _ip = value; }
        }

        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        public string ApplicationName
        {
            get { return _appName; }
            set { _appName = value; }
        }

        public string URLPrefix
        {
            get
            {
                string urlPrefix = "tcp://"+ IP + ":" + Port;
                if (_appName != null)
                {
                    urlPrefix += "/" + _appName;
                }
                return urlPrefix;
            }
        }

        public TcpChannel Chan
        {
            get { return _chan; }
            set { _chan = value; }
        }

        private string ComposeConnectString(string iCompName)
        {
            return URLPrefix + "/" + iCompName;
        }

        public T ServerActivation<T>() where T : MarshalByRefObject
        {
            string csToServer = ComposeConnectString(typeof(T).ToString());
            return Activator.GetObject(typeof(T), csToServer) as T;
        }

        /// <summary>
        /// The proxy is created for T1 and then cast to T with as, so the result is null when the
        /// proxy does not implement T.
        /// </summary>
        public T ServerActivation<T, T1>() where T : class
                                           where T1 : MarshalByRefObject
        {
            string csToServer = ComposeConnectString(typeof(T1).ToString());
            return Activator.GetObject(typeof(T1), csToServer) as T;
        }

        public void RegisterPort(bool iAsClient)
        {
            // A client channel is created without a port to listen on, while a server channel
            // listens on Port. The true argument asks RegisterChannel to enable channel security.
            TcpChannel chan = (iAsClient ? new TcpChannel() : new TcpChannel(Port));
            ChannelServices.RegisterChannel(chan, true);
            _chan = chan;
            if (_appName != null)
            {
                RemotingConfiguration.ApplicationName = _appName;
            }
        }

        public void Dispose()
        {
            if (_chan != null)
                ChannelServices.UnregisterChannel(_chan);
        }

        private string _ip = "localhost";
        private int _port = -1;
        private string _appName = null;
        TcpChannel _chan = null;

    }
}
