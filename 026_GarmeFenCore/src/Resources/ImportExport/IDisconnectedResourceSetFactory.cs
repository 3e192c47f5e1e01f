/*
 * Builds a disconnected resource set from a raw byte array.
 */
namespace GarmeFen.Core.Resources.ImportExport;

public interface IDisconnectedResourceSetFactory
{
	DisconnectedResourceSet Create(byte[] data);
}
