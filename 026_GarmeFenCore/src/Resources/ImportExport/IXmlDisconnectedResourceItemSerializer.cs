using System.Collections.Generic;
using System.Xml.Linq;

namespace GarmeFen.Core.Resources.ImportExport;

/// <summary>
/// A type that can serialize <see cref="DisconnectedResourceItem{TResource}"/> instances.
/// </summary>
public interface IXmlDisconnectedResourceItemSerializer
{
	/// <summary>
	/// Writes the item in the format of the given export version.
	/// </summary>
	XDocument Serialize(DisconnectedResourceItem<Resource> resource, ExportVersion exportVersion);
	IEnumerable<DisconnectedResourceItem<Resource>> Deserialize(XDocument doc);
}
