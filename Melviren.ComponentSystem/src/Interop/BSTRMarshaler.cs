using System;
using System.Runtime.InteropServices;

namespace Melviren.ComponentSystem.Interop
{
    /// <summary>
    /// Custom marshaler that hands a managed string to native code as a BSTR and reads a BSTR back
    /// as a string. The BSTRs it allocates are freed once the call has returned.
    /// </summary>
    public class BSTRMarshaler : ICustomMarshaler
    {
        private static readonly BSTRMarshaler _instance = new BSTRMarshaler();

        public static ICustomMarshaler GetInstance(string cookie)
        {
            return _instance;
        }

        public IntPtr MarshalManagedToNative(object managedObj)
        {
            if (managedObj == null)
                return IntPtr.Zero;
            return Marshal.StringToBSTR((string)managedObj);
        }

        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
                return null;
            return Marshal.PtrToStringBSTR(pNativeData);
        }

        public void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData != IntPtr.Zero)
                Marshal.FreeBSTR(pNativeData);
        }

        public void CleanUpManagedData(object managedObj)
        {
        }

        public int GetNativeDataSize()
        {
            return -1;
        }
    }
}
