/*
 * Declares Excel's Interior COM interface as an embedded type with only its Color property, read
 * and written through IDispatch as DispId 99; the value crosses as a VARIANT, so it is typed
 * object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Excel
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("00020870-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface Interior
	{
		[DispId(99)]
		object Color
		{
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[DispId(99)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[DispId(99)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}
	}
}
