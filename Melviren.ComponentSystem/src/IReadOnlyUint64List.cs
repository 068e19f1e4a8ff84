/*
 * Declares a read-only COM list of unsigned 64-bit values, read by int index below Count. A
 * failing HRESULT from either getter becomes an exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Melviren.ComponentSystem
{
	[ComImport]
	[Guid("ae11f242-58e1-48ae-a4b2-42025459668b")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IReadOnlyUint64List
	{
		[DispId(0)]
		ulong this[[In] int index]
		{
			[DispId(0)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
	}
}
