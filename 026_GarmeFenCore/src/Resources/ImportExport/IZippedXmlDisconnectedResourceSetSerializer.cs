/*
 * Serializes a disconnected resource set to bytes for an export version.
 */
namespace GarmeFen.Core.Resources.ImportExport;

public interface IZippedXmlDisconnectedResourceSetSerializer
{
	byte[] Serialize(DisconnectedResourceSet resourceSet, ExportVersion exportVersion);
}
