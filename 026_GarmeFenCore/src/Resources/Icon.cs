using System;

using Pelvazo.Attributes;

namespace GarmeFen.Core.Resources
{
	/// <summary>
	/// Base64 string encoded image.
	/// Used for resource thumbnails.
	/// </summary>
	public class Icon
	{
		/// <summary>
		/// Parameterless constructor exists for XML serialization; Data stays null until set.
		/// </summary>
		[ForXmlSerializationOnly]
		public Icon()
		{
		}

		/// <summary>
		/// Create from raw image bytes
		/// </summary>
		public Icon(byte[] data, string mimeType)
		{
			Data = Convert.ToBase64String(data);
			MimeType = mimeType;
		}

		public string Data { get; set; }

		public string MimeType { get; set; }

		public byte[] ByteData()
		{
			// Throws FormatException if Data is not valid Base64.
			return Convert.FromBase64String(Data);
		}
	}
}
