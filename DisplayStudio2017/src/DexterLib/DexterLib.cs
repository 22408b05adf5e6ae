/*
 * Declares COM interop types for a media detector: a struct laid out like the native media-type
 * record, and an interface called through its IUnknown vtable. The TypeIdentifier attributes mark
 * both as embedded interop types, matched to the native definitions by GUID.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DexterLib
{
	/// <summary>
	/// Sequential layout with 4-byte packing keeps each field at the offset the native record uses,
	/// so reordering or retyping any field shifts every later offset.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	[TypeIdentifier("78530b68-61f9-11d2-8cad-00a024580902", "DexterLib._AMMediaType")]
	public struct _AMMediaType
	{
		public Guid majortype;

		public Guid subtype;

		/// <summary>
		/// Holds a native BOOL as a 32-bit int, where any nonzero value means true.
		/// </summary>
		public int bFixedSizeSamples;

		public int bTemporalCompression;

		public uint lSampleSize;

		public Guid formattype;

		[MarshalAs(UnmanagedType.IUnknown)]
		public object pUnk;

		public uint cbFormat;

		/// <summary>
		/// Address of a cbFormat-byte format block in unmanaged memory; the struct holds only the
		/// pointer, not the bytes.
		/// </summary>
		public IntPtr pbFormat;
	}

	/// <summary>
	/// Calls go through the vtable by declaration position, not by DispId, so reordering members
	/// would send calls to other native methods.
	/// </summary>
	[ComImport]
	[Guid("65BD0710-24D2-4FF7-9324-ED2E5D3ABAFA")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeIdentifier]
	public interface IMediaDet
	{
		[DispId(2)]
		int OutputStreams
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
		}

		[DispId(3)]
		int CurrentStream
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			set;
		}

		[DispId(6)]
		double StreamLength
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
		}

		[DispId(7)]
		string Filename
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetBitmapBits(double streamTime, [In] [Out] ref int pBufferSize, [In] [Out] ref byte pBuffer, int Width, int Height);

		[DispId(10)]
		_AMMediaType StreamMediaType
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
		}

		[DispId(12)]
		double FrameRate
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
		}
	}
}
