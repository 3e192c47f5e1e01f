/*
 * Turns a disconnected resource item into an XML document for a given export version, and reads a
 * document back into items.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace GarmeFen.Core.Resources.ImportExport;

public interface IUnsignedXmlDisconnectedResourceItemSerializer
{
	XDocument Serialize(DisconnectedResourceItem<Resource> resource, ExportVersion exportVersion);

	IEnumerable<DisconnectedResourceItem<Resource>> Deserialize(XDocument doc);
}
