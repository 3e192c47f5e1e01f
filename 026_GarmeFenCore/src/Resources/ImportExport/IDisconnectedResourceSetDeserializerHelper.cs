using System.Collections.Generic;
using System.Xml.Linq;

namespace GarmeFen.Core.Resources.ImportExport;

/// <summary>
/// Helper for reading disconnected resource XML across export versions.
/// </summary>
public interface IDisconnectedResourceSetDeserializerHelper
{
	/// <summary>
	/// Creates a new <see cref="DisconnectedResourceItem{Resource}"/> instance based on the specified <paramref name="resource"/>.
	/// </summary>
	/// <param name="resource">The resource.</param>
	/// <returns>
	/// A new <see cref="DisconnectedResourceItem{Resource}"/> instance.
	/// </returns>
	DisconnectedResourceItem<Resource> CreateDisconnectedResourceItem(Resource resource);

	IEnumerable<XElement> Resources(XElement disconnectedResourceItem);

	/// <summary>
	/// Converts older resource XML to the current format before deserializing.
	/// </summary>
	IEnumerable<XElement> UpgradeResources(IEnumerable<XElement> resources);

	/// <summary>
	/// Converts current XML to the older format named by exportVersion.
	/// </summary>
	IEnumerable<XElement> DowngradeResources(IEnumerable<XElement> resources, ExportVersion exportVersion);
}
