using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Resources.ImportExport;

/// <summary>
/// Reads and writes the resource XML of exported items (IDisconnectedResourceSetDeserializerHelper). Written from the
/// interface and its neighbours: an item document holds its resources under "SerializableResource" (as
/// ResourceXml.DisconnectedItemResourceElement reads it); a bare resource document is its own resource. Older resources
/// are upgraded to their type's current schema by the resource upgrader (failures gathered in one AggregateException, as
/// the import's PopulateImportSet expects); an older export version gets each type's downgrades down to that release's
/// snapshot version (HistoryResourceSchemaVersions).
/// </summary>
[SingleInstance(As = new[] { typeof(IDisconnectedResourceSetDeserializerHelper) })]
public class DisconnectedResourceSetDeserializerHelper : IDisconnectedResourceSetDeserializerHelper
{
	internal const string SerializableResourceName = "SerializableResource";

	private readonly IResourceUpgrader _resourceUpgrader;
	private readonly IResourceTypeInfoManager _typeInfoManager;

	public DisconnectedResourceSetDeserializerHelper(IResourceUpgrader resourceUpgrader, IResourceTypeInfoManager typeInfoManager)
	{
		_resourceUpgrader = resourceUpgrader;
		_typeInfoManager = typeInfoManager;
	}

	public DisconnectedResourceItem<Resource> CreateDisconnectedResourceItem(Resource resource) =>
		new DisconnectedResourceItem<Resource>(resource, null, false);

	public IEnumerable<XElement> Resources(XElement disconnectedResourceItem) =>
		disconnectedResourceItem.Element((XNamespace)ResourceXml.ResourceNamespace + "Properties") != null
			? new[] { disconnectedResourceItem }
			: disconnectedResourceItem.Elements(SerializableResourceName).Elements();

	public IEnumerable<XElement> UpgradeResources(IEnumerable<XElement> resources)
	{
		var resourceList = resources.ToList();
		var xmlProvider = new InMemoryResourceXmlProvider();
		foreach (var resourceXml in resourceList)
		{
			xmlProvider.SetResourceXml(Guid.Parse(resourceXml.ResourceId()), resourceXml);
		}

		var failures = new List<Exception>();
		var upgraded = new List<XElement>();
		foreach (var resourceXml in resourceList)
		{
			var typeInfo = _typeInfoManager.GetTypeInfo(resourceXml.ResourceTypeName());
			// Unknown types and newer versions are left as they are: loading turns them into a NullResource.
			if (typeInfo is NullResourceTypeInfo || resourceXml.GetSchemaVersion() >= typeInfo.CurrentSchemaVersion)
			{
				upgraded.Add(resourceXml);
				continue;
			}
			try
			{
				upgraded.Add(_resourceUpgrader.UpgradeResource(resourceXml, typeInfo.CurrentSchemaVersion, xmlProvider, new ResourceUpgradeStrategy()).UpgradedXml);
			}
			catch (Exception e)
			{
				failures.Add(e);
			}
		}
		if (failures.Any())
		{
			throw new AggregateException(failures);
		}
		return upgraded;
	}

	public IEnumerable<XElement> DowngradeResources(IEnumerable<XElement> resources, ExportVersion exportVersion)
	{
		if (exportVersion == ExportVersion.Latest)
		{
			return resources;
		}
		var snapshot = HistoryResourceSchemaVersions.ForSnapshot(exportVersion);
		return resources.Select(resourceXml => Downgrade(resourceXml, exportVersion, snapshot)).ToList();
	}

	private XElement Downgrade(XElement resourceXml, ExportVersion exportVersion, IReadOnlyDictionary<string, Version> snapshot)
	{
		var typeName = resourceXml.ResourceTypeName();
		var typeInfo = _typeInfoManager.GetTypeInfo(typeName);
		if (snapshot.TryGetValue(typeName, out var targetVersion) && resourceXml.GetSchemaVersion() > targetVersion)
		{
			var log = new XmlUpgradeLog();
			foreach (var upgrade in typeInfo.Upgrades.Where(u => u.FromVersion >= targetVersion && u.ToVersion <= resourceXml.GetSchemaVersion()).OrderByDescending(u => u.ToVersion))
			{
				resourceXml = upgrade.Downgrade(resourceXml, exportVersion, log).UpgradedXml;
				resourceXml.SetSchemaVersion(upgrade.FromVersion);
			}
		}
		typeInfo.DowngradeContent(resourceXml, exportVersion);
		return resourceXml;
	}
}
