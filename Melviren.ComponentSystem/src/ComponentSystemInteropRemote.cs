/*
 * Gives interop objects a MarshalByRefObject face, so .NET Remoting hands callers a proxy and runs
 * every call on the original object instead of copying it. The *Remotable wrappers take any object
 * and store it untyped. Each member then casts it to the interface it needs, so the wrapped
 * object's type is only checked when a member is called. The *RemotableClass types instead hold a
 * concrete interop class and have parameterless constructors, which is the form remoting
 * activation uses. RegisterRemotableClasses registers those four types for client-activated or
 * server-activated use, and a server and its clients have to pick the same mode for them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting;
using Melviren.ComponentSystem.Interop;

namespace Melviren.ComponentSystem
{
    public class IGenericIteratorCppRemotable : MarshalByRefObject, IGenericIteratorCpp
    {
        /// <summary>
        /// Stored as object and cast on each call, so a wrong-typed constructor argument only fails
        /// with InvalidCastException at the first member call. A null argument fails at that point
        /// with NullReferenceException.
        /// </summary>
        private object _impl;

        public IGenericIteratorCppRemotable(object iRemoteObject)
        {
            _impl = iRemoteObject;
        }

        /// <summary>
        /// Returns the wrapped object itself rather than this wrapper; across a remoting boundary
        /// it is marshalled according to its own type.
        /// </summary>
        public virtual object Impl
        {
            get
            { return _impl; }
        }

        public virtual bool IsInvalid()
        {
            return ((IGenericIteratorCpp)_impl).IsInvalid();
        }

        public virtual void Invalidate()
        {
            ((IGenericIteratorCpp)_impl).Invalidate();
        }

        /// <summary>
        /// oCount is set only by the wrapped call and reaches the caller unchanged; the wrapper
        /// supplies no default of its own.
        /// </summary>
        public virtual void Count(out UIntPtr oCount)
        {
            ((IGenericIteratorCpp)_impl).Count(out oCount);
        }

        public virtual bool Next()
        {
            return ((IGenericIteratorCpp)_impl).Next();
        }

        /// <summary>
        /// Next and Next_1 are separate interface members; each forwards to the member of the same
        /// name, and neither calls the other.
        /// </summary>
        public virtual bool Next_1()
        {
            return ((IGenericIteratorCpp)_impl).Next_1();
        }
    }

    /// <summary>
    /// Forwards every publish call unchanged and checks no argument, so null strings are passed on
    /// as they are.
    /// </summary>
    public class ICppEventRemotable : MarshalByRefObject, ICppEvent
    {
        private object _impl;

        public ICppEventRemotable(object iRemoteObject)
        {
            _impl = iRemoteObject;
        }

        public virtual object Impl
        {
            get
            { return _impl; }
        }

        public virtual void PublishMessage(CppEventMessageType msgType, string eventName, string eventSource, string message)
        {
            ((ICppEvent)_impl).PublishMessage(msgType, eventName, eventSource, message);
        }

        /// <summary>
        /// The _1 forms add details, debugDetails, helpId and messageVisibility, and only
        /// PublishMessage_1 also carries forceDpPrefix. messageVisibility uses the same
        /// CppEventMessageType enum as msgType.
        /// </summary>
        public virtual void PublishMessage_1(CppEventMessageType msgType, string eventName, string eventSource, string message, string details, string debugDetails, string helpId, CppEventMessageType messageVisibility, CppEventForceDpPrefix forceDpPrefix)
        {
            ((ICppEvent)_impl).PublishMessage_1(msgType, eventName, eventSource, message, details, debugDetails, helpId, messageVisibility, forceDpPrefix);
        }

        public virtual void PublishError(string eventName, string eventSource, string message)
        {
            ((ICppEvent)_impl).PublishError(eventName, eventSource, message);
        }

        public virtual void PublishError_1(string eventName, string eventSource, string message, string details, string debugDetails, string helpId, CppEventMessageType messageVisibility)
        {
            ((ICppEvent)_impl).PublishError_1(eventName, eventSource, message, details, debugDetails, helpId, messageVisibility);
        }

        public virtual void PublishWarning(string eventName, string eventSource, string message)
        {
            ((ICppEvent)_impl).PublishWarning(eventName, eventSource, message);
        }

        public virtual void PublishWarning_1(string eventName, string eventSource, string message, string details, string debugDetails, string helpId, CppEventMessageType messageVisibility)
        {
            ((ICppEvent)_impl).PublishWarning_1(eventName, eventSource, message, details, debugDetails, helpId, messageVisibility);
        }

        public virtual void PublishFatal(string eventName, string eventSource, string message)
        {
            ((ICppEvent)_impl).PublishFatal(eventName, eventSource, message);
        }

        public virtual void PublishFatal_1(string eventName, string eventSource, string message, string details, string debugDetails, string helpId, CppEventMessageType messageVisibility)
        {
            ((ICppEvent)_impl).PublishFatal_1(eventName, eventSource, message, details, debugDetails, helpId, messageVisibility);
        }

        public virtual void PublishDebug(string eventName, string eventSource, string message)
        {
            ((ICppEvent)_impl).PublishDebug(eventName, eventSource, message);
        }

        public virtual void PublishDebug_1(string eventName, string eventSource, string message, string details, string debugDetails, string helpId, CppEventMessageType messageVisibility)
        {
            ((ICppEvent)_impl).PublishDebug_1(eventName, eventSource, message, details, debugDetails, helpId, messageVisibility);
        }

        public virtual void PublishInfo(string eventName, string eventSource, string message)
        {
            ((ICppEvent)_impl).PublishInfo(eventName, eventSource, message);
        }

        public virtual void PublishInfo_1(string eventName, string eventSource, string message, string details, string debugDetails, string helpId, CppEventMessageType messageVisibility)
        {
            ((ICppEvent)_impl).PublishInfo_1(eventName, eventSource, message, details, debugDetails, helpId, messageVisibility);
        }

        public virtual void PublishProgress(string eventName, string eventSource, string message)
        {
            ((ICppEvent)_impl).PublishProgress(eventName, eventSource, message);
        }

        public virtual void PublishProgress_1(string eventName, string eventSource, string message, string details, string debugDetails, string helpId, CppEventMessageType messageVisibility)
        {
            ((ICppEvent)_impl).PublishProgress_1(eventName, eventSource, message, details, debugDetails, helpId, messageVisibility);
        }

        /// <summary>
        /// subsystem takes the place of the message argument that the other three-string publish
        /// calls pass.
        /// </summary>
        public virtual void PublishFramework(string eventName, string eventSource, string subsystem)
        {
            ((ICppEvent)_impl).PublishFramework(eventName, eventSource, subsystem);
        }
    }

    /// <summary>
    /// Like IGenericIteratorCppRemotable, except that IsInvalid reports through an out parameter
    /// instead of a return value, and there is no Next_1.
    /// </summary>
    public class IGenericIteratorRemotable : MarshalByRefObject, IGenericIterator
    {
        private object _impl;

        public IGenericIteratorRemotable(object iRemoteObject)
        {
            _impl = iRemoteObject;
        }

        public virtual object Impl
        {
            get
            { return _impl; }
        }

        public virtual void IsInvalid(out bool oIsInvalid)
        {
            ((IGenericIterator)_impl).IsInvalid(out oIsInvalid);
        }

        public virtual void Invalidate()
        {
            ((IGenericIterator)_impl).Invalidate();
        }

        public virtual void Count(out UIntPtr oCount)
        {
            ((IGenericIterator)_impl).Count(out oCount);
        }

        public virtual bool Next()
        {
            return ((IGenericIterator)_impl).Next();
        }
    }

    public class IEnumerableCppRemotable : MarshalByRefObject, IEnumerableCpp
    {
        private object _impl;

        public IEnumerableCppRemotable(object iRemoteObject)
        {
            _impl = iRemoteObject;
        }

        public virtual object Impl
        {
            get
            { return _impl; }
        }

        /// <summary>
        /// The enumerator is returned as the wrapped object hands it back, without an
        /// IEnumeratorCppRemotable around it. Whether a remote caller gets a proxy or a copy
        /// therefore depends on the enumerator's own type.
        /// </summary>
        public virtual IEnumeratorCpp GetEnumerator()
        {
            return ((IEnumerableCpp)_impl).GetEnumerator();
        }
    }

    /// <summary>
    /// Every argument except the stream is an IntPtr forwarded unchanged. A pointer value only
    /// refers to memory inside the process where it was obtained.
    /// </summary>
    public class IMarshalRemotable : MarshalByRefObject, ComDefinedInterfacesLib.IMelvirenMarshal
    {
        private object _impl;

        public IMarshalRemotable(object iRemoteObject)
        {
            _impl = iRemoteObject;
        }

        public virtual object Impl
        {
            get
            { return _impl; }
        }

        public virtual void GetUnmarshalClass(IntPtr riid, IntPtr pv, IntPtr dwDestContext, IntPtr pvDestContext, IntPtr mshlflags, IntPtr pCid)
        {
            ((ComDefinedInterfacesLib.IMelvirenMarshal)_impl).GetUnmarshalClass(riid, pv, dwDestContext, pvDestContext, mshlflags, pCid);
        }

        public virtual void GetMarshalSizeMax(IntPtr riid, IntPtr pv, IntPtr dwDestContext, IntPtr pvDestContext, IntPtr mshlflags, IntPtr pSize)
        {
            ((ComDefinedInterfacesLib.IMelvirenMarshal)_impl).GetMarshalSizeMax(riid, pv, dwDestContext, pvDestContext, mshlflags, pSize);
        }

        public virtual void MarshalInterface(ComDefinedInterfacesLib.IMelvirenStream pStm, IntPtr riid, IntPtr pv, IntPtr dwDestContext, IntPtr pvDestContext, IntPtr mshlflags)
        {
            ((ComDefinedInterfacesLib.IMelvirenMarshal)_impl).MarshalInterface(pStm, riid, pv, dwDestContext, pvDestContext, mshlflags);
        }

        public virtual void UnmarshalInterface(ComDefinedInterfacesLib.IMelvirenStream pStm, IntPtr riid, IntPtr ppv)
        {
            ((ComDefinedInterfacesLib.IMelvirenMarshal)_impl).UnmarshalInterface(pStm, riid, ppv);
        }

        public virtual void ReleaseMarshalData(ComDefinedInterfacesLib.IMelvirenStream pStm)
        {
            ((ComDefinedInterfacesLib.IMelvirenMarshal)_impl).ReleaseMarshalData(pStm);
        }

        public virtual void DisconnectObject(IntPtr dwReserved)
        {
            ((ComDefinedInterfacesLib.IMelvirenMarshal)_impl).DisconnectObject(dwReserved);
        }
    }

    public class IEnumeratorCppRemotable : MarshalByRefObject, IEnumeratorCpp
    {
        private object _impl;

        public IEnumeratorCppRemotable(object iRemoteObject)
        {
            _impl = iRemoteObject;
        }

        public virtual object Impl
        {
            get
            { return _impl; }
        }

        /// <summary>
        /// Unlike the other members, Current is not virtual, so a subclass cannot override it.
        /// </summary>
        public object Current
        {
            get { return ((IEnumeratorCpp)_impl).Current; }
        }

        public virtual bool MoveNext()
        {
            return ((IEnumeratorCpp)_impl).MoveNext();
        }

        public virtual void Reset()
        {
            ((IEnumeratorCpp)_impl).Reset();
        }
    }

    public class ICollectionCppRemotable : MarshalByRefObject, ICollectionCpp
    {
        private object _impl;

        public ICollectionCppRemotable(object iRemoteObject)
        {
            _impl = iRemoteObject;
        }

        public virtual object Impl
        {
            get
            { return _impl; }
        }

        public int Count
        {
            get { return ((ICollectionCpp)_impl).Count; }
        }

        public virtual IEnumeratorCpp GetEnumerator()
        {
            return ((ICollectionCpp)_impl).GetEnumerator();
        }
    }

    public class IListCppRemotable : MarshalByRefObject, IListCpp
    {
        private object _impl;

        public IListCppRemotable(object iRemoteObject)
        {
            _impl = iRemoteObject;
        }

        public virtual object Impl
        {
            get
            { return _impl; }
        }

        /// <summary>
        /// Count and GetEnumerator cast to ICollectionCpp and the other members to IListCpp, so the
        /// wrapped object has to implement both interfaces.
        /// </summary>
        public int Count
        {
            get { return ((ICollectionCpp)_impl).Count; }
        }

        public virtual IEnumeratorCpp GetEnumerator()
        {
            return ((ICollectionCpp)_impl).GetEnumerator();
        }

        public virtual int Add(object p_item)
        {
            return ((IListCpp)_impl).Add(p_item);
        }

        public virtual void Clear()
        {
            ((IListCpp)_impl).Clear();
        }

        public virtual bool Contains(object p_item)
        {
            return ((IListCpp)_impl).Contains(p_item);
        }

        public virtual int IndexOf(object p_item)
        {
            return ((IListCpp)_impl).IndexOf(p_item);
        }

        public virtual void Insert(int p_idx, object p_item)
        {
            ((IListCpp)_impl).Insert(p_idx, p_item);
        }

        public virtual void Remove(object p_item)
        {
            ((IListCpp)_impl).Remove(p_item);
        }

        public virtual void RemoveAt(int p_idx)
        {
            ((IListCpp)_impl).RemoveAt(p_idx);
        }

        /// <summary>
        /// Only a getter is defined; elements are changed through Add, Insert, Remove and RemoveAt.
        /// </summary>
        public virtual object this[int p_idx]
        {
            get
            {
                return ((IListCpp)_impl)[p_idx];
            }
        }
    }

    public class IObjectSafetyExtRemotable : MarshalByRefObject, IObjectSafetyExt
    {
        private object _impl;

        public IObjectSafetyExtRemotable(object iRemoteObject)
        {
            _impl = iRemoteObject;
        }

        public virtual object Impl
        {
            get
            { return _impl; }
        }

        /// <summary>
        /// The two option calls cast to IMelvirenObjectSafety and the supported-option calls to
        /// IObjectSafetyExt, so _impl has to implement both.
        /// </summary>
        public virtual void GetInterfaceSafetyOptions(IntPtr riid, out Int64 pdwSupportedOptions, out Int64 pdwEnabledOptions) {
            ((ComDefinedInterfacesLib.IMelvirenObjectSafety)_impl).GetInterfaceSafetyOptions(riid, out pdwSupportedOptions, out pdwEnabledOptions);
        }

        /// <summary>
        /// Both masks pass through untouched; the wrapper does not apply one to the other.
        /// </summary>
        public virtual void SetInterfaceSafetyOptions(IntPtr riid, Int64 dwOptionSetMask, Int64 dwEnabledOptions) {
            ((ComDefinedInterfacesLib.IMelvirenObjectSafety)_impl).SetInterfaceSafetyOptions(riid, dwOptionSetMask, dwEnabledOptions);
        }

        /// <summary>
        /// Returns an IntPtr from IObjectSafetyExt, which is a different interface from the one the
        /// two option calls above use.
        /// </summary>
        public virtual IntPtr GetSupportedOptions()
        {
            return ((IObjectSafetyExt)_impl).GetSupportedOptions();
        }

        public virtual void SetSupportedOptions(IntPtr iSupport)
        {
            ((IObjectSafetyExt)_impl).SetSupportedOptions(iSupport);
        }
    }

    public class IEventObserverCppRemotable : MarshalByRefObject, IEventObserverCpp
    {
        private object _impl;

        public IEventObserverCppRemotable(object iRemoteObject)
        {
            _impl = iRemoteObject;
        }

        public virtual object Impl
        {
            get
            { return _impl; }
        }

        /// <summary>
        /// Each call wraps iInfo in a fresh IEventInfoCppRemotable, so the observer receives a
        /// by-reference object whose property reads and writes reach the original info. A null
        /// iInfo is still wrapped: the observer gets a non-null wrapper whose first property access
        /// throws NullReferenceException.
        /// </summary>
        public virtual void Receive(IEventInfoCpp iInfo)
        {
            ((IEventObserverCpp)_impl).Receive(new IEventInfoCppRemotable(iInfo));
        }
    }

    public class IEventInfoCppRemotable : MarshalByRefObject, IEventInfoCpp
    {
        private object _impl;

        public IEventInfoCppRemotable(object iRemoteObject)
        {
            _impl = iRemoteObject;
        }

        public virtual object Impl
        {
            get
            { return _impl; }
        }

        /// <summary>
        /// The setters write straight through to the wrapped info, and the wrapper keeps no copy of
        /// any value.
        /// </summary>
        public string Name
        {
            get { return ((IEventInfoCpp)_impl).Name; }
            set { ((IEventInfoCpp)_impl).Name = value; }
        }

        public string Source
        {
            get { return ((IEventInfoCpp)_impl).Source; }
            set { ((IEventInfoCpp)_impl).Source = value; }
        }

        public string Topic
        {
            get { return ((IEventInfoCpp)_impl).Topic; }
            set { ((IEventInfoCpp)_impl).Topic = value; }
        }
    }

    public class RegisterRemotableClasses
    {
        /// <summary>
        /// Client activation: each client-side new creates a separate instance on the server, so
        /// every client gets its own collection, enumerator or event info. Clients pair with this
        /// by calling ClientSideClientAct.
        /// </summary>
        static public void ServerSideClientAct()
        {
            RemotingConfiguration.RegisterActivatedServiceType(typeof(VariantEnumRemotableClass));
            RemotingConfiguration.RegisterActivatedServiceType(typeof(VariantCollRemotableClass));
            RemotingConfiguration.RegisterActivatedServiceType(typeof(ObjectSafetyImplRemotableClass));
            RemotingConfiguration.RegisterActivatedServiceType(typeof(EventInfoCppImplRemotableClass));
        }

        /// <summary>
        /// Server-activated singletons: one instance per type serves every client, so state in the
        /// VariantColl behind it is shared by all callers. The object URI is the full type name,
        /// e.g. "Melviren.ComponentSystem.VariantCollRemotableClass".
        /// </summary>
        static public void ServerSideServerAct()
        {
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(VariantEnumRemotableClass),
                    typeof(VariantEnumRemotableClass).ToString(), WellKnownObjectMode.Singleton);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(VariantCollRemotableClass),
                    typeof(VariantCollRemotableClass).ToString(), WellKnownObjectMode.Singleton);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(ObjectSafetyImplRemotableClass),
                    typeof(ObjectSafetyImplRemotableClass).ToString(), WellKnownObjectMode.Singleton);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(EventInfoCppImplRemotableClass),
                    typeof(EventInfoCppImplRemotableClass).ToString(), WellKnownObjectMode.Singleton);
        }

        /// <summary>
        /// Afterwards, new on any of the four types in this app domain creates the object at
        /// iRemote.URLPrefix instead of locally. The server must have called ServerSideClientAct.
        /// </summary>
        static public void ClientSideClientAct(RemotingConfig iRemote)
        {
            RemotingConfiguration.RegisterActivatedClientType(typeof(VariantEnumRemotableClass), iRemote.URLPrefix);
            RemotingConfiguration.RegisterActivatedClientType(typeof(VariantCollRemotableClass), iRemote.URLPrefix);
            RemotingConfiguration.RegisterActivatedClientType(typeof(ObjectSafetyImplRemotableClass), iRemote.URLPrefix);
            RemotingConfiguration.RegisterActivatedClientType(typeof(EventInfoCppImplRemotableClass), iRemote.URLPrefix);
        }

        /// <summary>
        /// Each URL is the prefix, "/", and the full type name, matching the URI that
        /// ServerSideServerAct registers. For example, prefix P gives
        /// "P/Melviren.ComponentSystem.VariantEnumRemotableClass". Renaming a type or its namespace
        /// changes this URI on both sides.
        /// </summary>
        static public void ClientSideServerAct(RemotingConfig iRemote)
        {
            RemotingConfiguration.RegisterWellKnownClientType(typeof(VariantEnumRemotableClass), iRemote.URLPrefix + "/" + typeof(VariantEnumRemotableClass).ToString());
            RemotingConfiguration.RegisterWellKnownClientType(typeof(VariantCollRemotableClass), iRemote.URLPrefix + "/" + typeof(VariantCollRemotableClass).ToString());
            RemotingConfiguration.RegisterWellKnownClientType(typeof(ObjectSafetyImplRemotableClass), iRemote.URLPrefix + "/" + typeof(ObjectSafetyImplRemotableClass).ToString());
            RemotingConfiguration.RegisterWellKnownClientType(typeof(EventInfoCppImplRemotableClass), iRemote.URLPrefix + "/" + typeof(EventInfoCppImplRemotableClass).ToString());
        }
    }

    /// <summary>
    /// Unlike the untyped wrappers, this type holds a concrete VariantEnum and can be created with
    /// no arguments, which is how remoting activation builds it.
    /// </summary>
    [Guid("e077bb62-d1ef-418b-a264-1fbc27483809")]
    public class VariantEnumRemotableClass : MarshalByRefObject, IEnumeratorCpp
    {
        private VariantEnum _impl;

        /// <summary>
        /// Creating a VariantEnum here runs its static constructor first, so the creation callback
        /// is registered before the first instance is built.
        /// </summary>
        public VariantEnumRemotableClass()
        {
            _impl = new VariantEnum();
        }

        /// <summary>
        /// The cast throws InvalidCastException at once for an object of any other type. A null
        /// argument passes the cast and only fails at the first member call.
        /// </summary>
        public VariantEnumRemotableClass(object iRemoteObject)
        {
            _impl = (VariantEnum)iRemoteObject;
        }

        virtual public VariantEnum Impl
        {
            get
            { return _impl; }
        }

        public object Current
        {
            get { return ((IEnumeratorCpp)_impl).Current; }
        }

        public virtual bool MoveNext()
        {
            return ((IEnumeratorCpp)_impl).MoveNext();
        }

        public virtual void Reset()
        {
            ((IEnumeratorCpp)_impl).Reset();
        }
    }

    [Guid("fc784269-3e4f-4a62-80e1-51c5d3cb7bfd")]
    public class VariantCollRemotableClass : MarshalByRefObject, IListCpp
    {
        private VariantColl _impl;

        /// <summary>
        /// Under client activation, each activation runs this constructor and gets its own
        /// collection. Under ServerSideServerAct, the single instance made here holds the list for
        /// all clients.
        /// </summary>
        public VariantCollRemotableClass()
        {
            _impl = new VariantColl();
        }

        public VariantCollRemotableClass(object iRemoteObject)
        {
            _impl = (VariantColl)iRemoteObject;
        }

        virtual public VariantColl Impl
        {
            get
            { return _impl; }
        }

        public virtual int Add(object p_item)
        {
            return ((IListCpp)_impl).Add(p_item);
        }

        public virtual void Clear()
        {
            ((IListCpp)_impl).Clear();
        }

        public virtual bool Contains(object p_item)
        {
            return ((IListCpp)_impl).Contains(p_item);
        }

        public virtual int IndexOf(object p_item)
        {
            return ((IListCpp)_impl).IndexOf(p_item);
        }

        public virtual void Insert(int p_idx, object p_item)
        {
            ((IListCpp)_impl).Insert(p_idx, p_item);
        }

        public virtual void Remove(object p_item)
        {
            ((IListCpp)_impl).Remove(p_item);
        }

        public virtual void RemoveAt(int p_idx)
        {
            ((IListCpp)_impl).RemoveAt(p_idx);
        }

        /// <summary>
        /// Read-only, like the indexer of IListCppRemotable.
        /// </summary>
        public virtual object this[int p_idx]
        {
            get
            {
                return ((IListCpp)_impl)[p_idx];
            }
        }

        public int Count
        {
            // Count and GetEnumerator cast to ICollectionCpp and the list members to IListCpp, so
            // VariantColl has to implement both interfaces at run time.
            get { return ((ICollectionCpp)_impl).Count; }
        }

        public virtual IEnumeratorCpp GetEnumerator()
        {
            return ((ICollectionCpp)_impl).GetEnumerator();
        }
    }

    /// <summary>
    /// Exposes only the two option methods of IMelvirenObjectSafety. The supported-option members
    /// that IObjectSafetyExtRemotable forwards are not offered here.
    /// </summary>
    [Guid("005a2b1f-26f6-44d6-9bf4-c2c38783be71")]
    public class ObjectSafetyImplRemotableClass : MarshalByRefObject, ComDefinedInterfacesLib.IMelvirenObjectSafety
    {
        private ObjectSafetyImpl _impl;

        public ObjectSafetyImplRemotableClass()
        {
            _impl = new ObjectSafetyImpl();
        }

        /// <summary>
        /// Same rule as the other concrete wrappers: an argument that is not an ObjectSafetyImpl
        /// throws at construction.
        /// </summary>
        public ObjectSafetyImplRemotableClass(object iRemoteObject)
        {
            _impl = (ObjectSafetyImpl)iRemoteObject;
        }

        virtual public ObjectSafetyImpl Impl
        {
            get
            { return _impl; }
        }

        public virtual void GetInterfaceSafetyOptions(IntPtr riid, out Int64 pdwSupportedOptions, out Int64 pdwEnabledOptions) {
            ((ComDefinedInterfacesLib.IMelvirenObjectSafety)_impl).GetInterfaceSafetyOptions(riid, out pdwSupportedOptions, out pdwEnabledOptions);
        }

        public virtual void SetInterfaceSafetyOptions(IntPtr riid, Int64 dwOptionSetMask, Int64 dwEnabledOptions) {
            ((ComDefinedInterfacesLib.IMelvirenObjectSafety)_impl).SetInterfaceSafetyOptions(riid, dwOptionSetMask, dwEnabledOptions);
        }
    }

    /// <summary>
    /// The activatable counterpart of IEventInfoCppRemotable. It offers the same three pass-through
    /// properties over a concrete EventInfoCppImpl, which the parameterless constructor creates.
    /// </summary>
    [Guid("e8dfdd7e-2fd5-440e-b47c-fd53c88c10cb")]
    public class EventInfoCppImplRemotableClass : MarshalByRefObject, IEventInfoCpp
    {
        private EventInfoCppImpl _impl;

        public EventInfoCppImplRemotableClass()
        {
            _impl = new EventInfoCppImpl();
        }

        public EventInfoCppImplRemotableClass(object iRemoteObject)
        {
            _impl = (EventInfoCppImpl)iRemoteObject;
        }

        virtual public EventInfoCppImpl Impl
        {
            get
            { return _impl; }
        }

        public string Name
        {
            get { return ((IEventInfoCpp)_impl).Name; }
            set { ((IEventInfoCpp)_impl).Name = value; }
        }

        public string Source
        {
            get { return ((IEventInfoCpp)_impl).Source; }
            set { ((IEventInfoCpp)_impl).Source = value; }
        }

        public string Topic
        {
            get { return ((IEventInfoCpp)_impl).Topic; }
            set { ((IEventInfoCpp)_impl).Topic = value; }
        }
    }
} //End Namespace
