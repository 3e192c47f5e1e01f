/*
 * Builds a disconnected resource set from an XML document.
 */
using System.Xml.Linq;

namespace GarmeFen.Core.Resources.ImportExport;

public interface IXmlDisconnectedResourceSetFactory
{
	DisconnectedResourceSet Create(XDocument disconnectedResourceSet);
}
