namespace GarmeFen.Core.Resources.ImportExport;

/// <summary>
/// Deserializes a byte array into a <see cref="DisconnectedResourceSet" />.
/// </summary>
public interface IZipDisconnectedResourceSetDeserializer
{
	/// <summary>
	/// Reads the zip bytes produced by export.
	/// </summary>
	DisconnectedResourceSet Create(byte[] data);
}
