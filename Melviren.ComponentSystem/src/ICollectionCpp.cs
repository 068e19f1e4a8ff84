/*
 * An IUnknown-based collection: the Count getter takes the first slot after IUnknown, then
 * GetEnumerator returns an IEnumeratorCpp interface.
 */
using System;
using System.Runtime.InteropServices;

namespace Melviren.ComponentSystem
{
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("038FA374-9153-4523-86DF-1607773E6F1E")]
    public interface ICollectionCpp
    {
        int Count { get;  }
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IEnumeratorCpp GetEnumerator();
    }
}
