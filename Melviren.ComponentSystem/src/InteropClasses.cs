/*
 * Declares managed subclasses of interop classes and controls how the runtime creates the
 * unmanaged object behind each one. Each static constructor registers a callback with
 * ExtensibleClassFactory. When an instance is later built, the runtime calls that callback and
 * uses the pointer it returns as the underlying COM object. Every callback obtains that pointer
 * from MiniCom.MelvirenCoCreateInstance, passing its own subclass type.
 */
using System;
using System.Runtime.InteropServices;
using Melviren.ComponentSystem.Interop;

namespace Melviren.ComponentSystem
{
    [Guid("505ee90f-1617-40a8-a97c-0df7e13d1db5")]
    public class VariantEnum : _VariantEnumClass
    {
        /// <summary>
        /// Runs once per app domain, before the first VariantEnum is built, so the callback is in
        /// place for every instance.
        /// </summary>
        static VariantEnum()
        {
            ExtensibleClassFactory.RegisterObjectCreationCallback(new ObjectCreationDelegate(ClassFactoryCreateObjectDelegate));
        }

        /// <summary>
        /// The aggr argument, the outer object offered for aggregation, is not used; IntPtr.Zero is
        /// passed on instead. The returned pointer becomes the unmanaged object behind the new
        /// instance.
        /// </summary>
        private static IntPtr ClassFactoryCreateObjectDelegate(IntPtr aggr)
        {
            return MiniCom.MelvirenCoCreateInstance(typeof(VariantEnum), IntPtr.Zero);
        }
    }


    [Guid("7e9a4972-2019-48e2-be89-dcaab1bbb34e")]
    public class VariantColl : _VariantCollClass
    {
        static VariantColl()
        {
            ExtensibleClassFactory.RegisterObjectCreationCallback(new ObjectCreationDelegate(ClassFactoryCreateObjectDelegate));
        }

        private static IntPtr ClassFactoryCreateObjectDelegate(IntPtr aggr)
        {
            return MiniCom.MelvirenCoCreateInstance(typeof(VariantColl), IntPtr.Zero);
        }
    }


    [Guid("540a2535-4ab1-4a3d-8204-d3e581463406")]
    public class DoubleColl : _DoubleCollClass
    {
        static DoubleColl()
        {
            ExtensibleClassFactory.RegisterObjectCreationCallback(new ObjectCreationDelegate(ClassFactoryCreateObjectDelegate));
        }

        private static IntPtr ClassFactoryCreateObjectDelegate(IntPtr aggr)
        {
            return MiniCom.MelvirenCoCreateInstance(typeof(DoubleColl), IntPtr.Zero);
        }
    }


    [Guid("5cb1b843-8af0-4582-8e3e-1f0a4ef6e024")]
    public class GeneralValidation : _GeneralValidationClass
    {
        static GeneralValidation()
        {
            ExtensibleClassFactory.RegisterObjectCreationCallback(new ObjectCreationDelegate(ClassFactoryCreateObjectDelegate));
        }

        private static IntPtr ClassFactoryCreateObjectDelegate(IntPtr aggr)
        {
            return MiniCom.MelvirenCoCreateInstance(typeof(GeneralValidation), IntPtr.Zero);
        }
    }


    [Guid("ca99d99c-702c-447f-9819-ed29eeff1d4c")]
    public class ObjectSafetyImpl : _ObjectSafetyImplClass
    {
        static ObjectSafetyImpl()
        {
            ExtensibleClassFactory.RegisterObjectCreationCallback(new ObjectCreationDelegate(ClassFactoryCreateObjectDelegate));
        }

        private static IntPtr ClassFactoryCreateObjectDelegate(IntPtr aggr)
        {
            return MiniCom.MelvirenCoCreateInstance(typeof(ObjectSafetyImpl), IntPtr.Zero);
        }
    }


    [Guid("32f2da91-8d8c-40e3-be51-2b66e5704713")]
    public class EventInfoCppImpl : _EventInfoCppImplClass
    {
        static EventInfoCppImpl()
        {
            ExtensibleClassFactory.RegisterObjectCreationCallback(new ObjectCreationDelegate(ClassFactoryCreateObjectDelegate));
        }

        private static IntPtr ClassFactoryCreateObjectDelegate(IntPtr aggr)
        {
            return MiniCom.MelvirenCoCreateInstance(typeof(EventInfoCppImpl), IntPtr.Zero);
        }
    }


    [Guid("f8b1fff7-2232-4990-8cad-68e41d984889")]
    public class ErrorInfoImpl : _ErrorInfoImplClass
    {
        static ErrorInfoImpl()
        {
            ExtensibleClassFactory.RegisterObjectCreationCallback(new ObjectCreationDelegate(ClassFactoryCreateObjectDelegate));
        }

        private static IntPtr ClassFactoryCreateObjectDelegate(IntPtr aggr)
        {
            return MiniCom.MelvirenCoCreateInstance(typeof(ErrorInfoImpl), IntPtr.Zero);
        }
    }


    /// <summary>
    /// This MemoryStream is a different type from System.IO.MemoryStream, and code that imports
    /// both namespaces has to qualify the name.
    /// </summary>
    [Guid("91ea3d15-4d64-460d-845f-1e6cfe2b55f8")]
    public class MemoryStream : _MemoryStreamClass
    {
        static MemoryStream()
        {
            ExtensibleClassFactory.RegisterObjectCreationCallback(new ObjectCreationDelegate(ClassFactoryCreateObjectDelegate));
        }

        private static IntPtr ClassFactoryCreateObjectDelegate(IntPtr aggr)
        {
            return MiniCom.MelvirenCoCreateInstance(typeof(MemoryStream), IntPtr.Zero);
        }
    }
}
