/*
 * Turns one disconnected resource item into an XML document and back. Serialize downgrades the
 * resource's XML to the requested export version through the helper and nests it beside the item's
 * parent id, relative-path parts and two flags. Deserialize reads and upgrades the resources
 * through the same helper, then rebuilds one item per resource from the root-level fields. A
 * document with no root or no resources is rejected with IncompatibleResourceException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources.ImportExport;

/// <summary>
/// One exported item as an XML document (IUnsignedXmlDisconnectedResourceItemSerializer): the item's own fields as
/// XmlSerializer names them (OriginalParentId, OriginalRelativePath/Part, IsContainer, ImportedFromLink) and its
/// resource under "SerializableResource", the element ResourceXml.DisconnectedItemResourceElement reads.
/// </summary>
[SingleInstance(As = new[] { typeof(IUnsignedXmlDisconnectedResourceItemSerializer) })]
public class UnsignedXmlDisconnectedResourceItemSerializer : IUnsignedXmlDisconnectedResourceItemSerializer
{
	internal const string RootName = "DisconnectedResourceItemOfResource";

	private readonly IDisconnectedResourceSetDeserializerHelper _helper;

	public UnsignedXmlDisconnectedResourceItemSerializer(IDisconnectedResourceSetDeserializerHelper helper)
	{
		_helper = helper;
	}

	public XDocument Serialize(DisconnectedResourceItem<Resource> resource, ExportVersion exportVersion)
	{
		// The single resource is wrapped in an array because the helper downgrades a sequence.
		var resourceXml = _helper.DowngradeResources(new[] { resource.Resource.Serialize() }, exportVersion);
		return new XDocument(new XElement(RootName,
			new XElement(nameof(resource.OriginalParentId), resource.OriginalParentId),
			new XElement(nameof(resource.OriginalRelativePath), resource.OriginalRelativePath.Select(p => new XElement("Part", p))),
			new XElement(nameof(resource.IsContainer), resource.IsContainer),
			new XElement(nameof(resource.ImportedFromLink), resource.ImportedFromLink),
			new XElement(DisconnectedResourceSetDeserializerHelper.SerializableResourceName, resourceXml)));
	}

	public IEnumerable<DisconnectedResourceItem<Resource>> Deserialize(XDocument doc)
	{
		var root = doc.Root ?? throw new IncompatibleResourceException();
		// Materialised once, so the emptiness check and the projection below do not upgrade the
		// resources twice.
		var resources = _helper.UpgradeResources(_helper.Resources(root)).ToList();
		if (resources.None())
		{
			throw new IncompatibleResourceException();
		}
		// Every item reads the same root elements, so if the helper yields several resources they
		// all share one parent id, path and pair of flags.
		return resources.Select(resourceXml =>
		{
			var item = _helper.CreateDisconnectedResourceItem(Resource.LoadResource(resourceXml));
			var parentId = root.Element(nameof(item.OriginalParentId));
			// A missing element leaves the item's own parent id; text that is not a Guid makes
			// Guid.Parse throw FormatException.
			if (parentId != null)
			{
				item.OriginalParentId = Guid.Parse(parentId.Value);
			}
			item.ReplaceRelativePath(root.Elements(nameof(item.OriginalRelativePath)).Elements("Part").Select(p => p.Value));
			// The bool? conversion gives null for a missing element, so absent flags become false;
			// text that is not a boolean throws FormatException.
			item.IsContainer = (bool?)root.Element(nameof(item.IsContainer)) ?? false;
			item.ImportedFromLink = (bool?)root.Element(nameof(item.ImportedFromLink)) ?? false;
			// ToList makes resource loading happen here, not lazily later in the caller.
			return item;
		}).ToList();
	}
}
