/*
 * Declares a P/Invoke binding to the Windows urlmon FindMimeFromData function, which infers a MIME
 * type from a byte buffer, an optional URL and a proposed type.
 */
using System;
using System.Runtime.InteropServices;

#nullable enable

namespace GarmeFen.Core.Resources.Blobs;

internal static class NativeMethods
{
	/// <summary>
	/// SizeParamIndex = 3 makes the marshaller take pBuffer's length from cbSize.
	/// </summary>
	[DllImport("urlmon.dll", CharSet = CharSet.Auto, SetLastError = true)]
	public static extern uint FindMimeFromData(
		[In] uint pBC,
		[In, MarshalAs(UnmanagedType.LPWStr)] string pwzUrl,
		[In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeParamIndex = 3)]
		byte[] pBuffer,
		[In] uint cbSize,
		[In, MarshalAs(UnmanagedType.LPWStr)] string pwzMimeProposed,
		[In] MimeFlags dwMimeFlags,
		out IntPtr pwzMimeOut,
		[In] uint dwReserved);
}
