using System;

namespace GarmeFen.Core.Resources.Blobs
{
	/// <summary>
	/// Mime type flags and options.
	/// </summary>
	[Flags]
	internal enum MimeFlags : uint
	{
		Default = 0x0000000, // Default behavior.
		UrlAsFileName = 0x00000001, // Treat passed pwzUrl as a file name.
		EnableMimeSniffing = 0x00000002, // Enable content sniffing.
		IgnoreMimeTextPlain = 0x00000004, // Ignore mimes such as 'text/plain' and 'application/octet-stream'
		ServerMime = 0x00000008, // Server suggested mime must always be preferred to sniffed mime.
		RespectTextPlain = 0x00000010, // Treat text/plain mime as valid and do not promote to a more specific mime type like text/html.
		ReturnUpdatedImgMimes = 0x00000020 // Image upgrade.
	}
}
