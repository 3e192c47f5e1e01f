using System.Linq;

namespace GarmeFen.Core.Resources.ImportExport;

/// <summary>
/// Writes a disconnected resource set as zipped XML (IResourceExporter). Written from its callers (030's ImportExport,
/// 028's ResourceService): each resource's sensitive data is cleaned first, then the set is serialized for the export
/// version. No file names the system export's encryption, so a system export is the same zip.
/// </summary>
public class ResourceExporter : IResourceExporter
{
	private readonly IZippedXmlDisconnectedResourceSetSerializer _serializer;
	private readonly ISensitiveInfoCleaner _sensitiveInfoCleaner;

	public ResourceExporter(IZippedXmlDisconnectedResourceSetSerializer serializer, ISensitiveInfoCleaner sensitiveInfoCleaner)
	{
		_serializer = serializer;
		_sensitiveInfoCleaner = sensitiveInfoCleaner;
	}

	public byte[] Export(DisconnectedResourceSet resourceSet, bool isSystemExport, ExportVersion exportVersion)
	{
		foreach (var resource in resourceSet.AllResources.ToList())
		{
			_sensitiveInfoCleaner.Clean(resource);
		}
		return _serializer.Serialize(resourceSet, exportVersion);
	}
}
