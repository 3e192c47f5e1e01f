/*
 * Collects upgrade messages in memory, then writes them into a resource's UpgradeLogs XML element,
 * grouped by schema version string. Messages from earlier runs under the same version are kept,
 * and new ones are appended after them. The static reader goes the other way. For each UpgradeLogs
 * element anywhere in a resource tree, it returns only the messages stored under that resource
 * type's current schema version.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Pelvazo.Collections;
using Pelvazo.Serialization;

namespace GarmeFen.Core.Resources;

/// <summary>
/// Provides logging via XML outputs to resources.  It's stateful, and should be created at the beginning of the upgrade process.
/// </summary>
public class XmlUpgradeLog : IUpgradeMessageLogger
{
	private readonly List<UpgradeMessage> _messages = new();

	internal static XName UpgradeLogsName => XName.Get("UpgradeLogs", "urn:Schemas-Pelvazo-BI-Resource");

	public void Log(UpgradeMessage message)
	{
		_messages.Add(message);
	}

	public void AddToResource(XElement resourceXml, System.Version schemaVersion)
	{
		// With nothing logged, the resource XML is left untouched and no UpgradeLogs element is
		// written.
		if (_messages.None())
		{
			return;
		}

		XElement upgradeLogsXElement = UpgradeLogsElement(resourceXml);
		// Reads the messages already stored, keyed by version string such as "2.1".
		SerializableDictionary<string, List<UpgradeMessage>> messagesBySchemaVersion = upgradeLogsXElement.Deserialize<SerializableDictionary<string, List<UpgradeMessage>>>();
		string version = schemaVersion.ToString();

		// If "2.1" already holds messages, the new ones go after them rather than replacing them.
		if (messagesBySchemaVersion.ContainsKey(version))
		{
			messagesBySchemaVersion[version].AddRange(_messages);
		}
		else
		{
			messagesBySchemaVersion[version] = _messages;
		}

		var updatedUpgradeLogsXml = messagesBySchemaVersion.Serialize(ResourceXml.ResourceSerializerNamespaces);
		// The serializer picks its own root name, so it is renamed to keep the element findable by
		// UpgradeLogsName on later reads.
		updatedUpgradeLogsXml.Name = UpgradeLogsName;

		upgradeLogsXElement.ReplaceWith(updatedUpgradeLogsXml);
	}

	public static IReadOnlyCollection<UpgradeMessage> GetLogMessagesForCurrentVersionFromResource(XElement resourceXml, IResourceSchemaVersions resourceSchemaVersions)
	{
		// Descendants searches the whole tree, so logs of nested resources are gathered as well.
		return resourceXml.Descendants(UpgradeLogsName).SelectMany(e => UpgradeMessages(e, resourceSchemaVersions)).ToList();
	}

	private static IEnumerable<UpgradeMessage> UpgradeMessages(XElement upgradeLogsElement, IResourceSchemaVersions resourceSchemaVersions)
	{
		XElement resource = upgradeLogsElement.Parent;
		string resourceTypeName = ResourceXml.ResourceTypeName(resource);
		// Resources whose type is not among the types to upgrade contribute no messages.
		bool containsResource = resourceSchemaVersions.ResourceTypesToUpgrade.Any(t => t.ResourceTypeName == resourceTypeName);

		if (containsResource)
		{
			System.Version currentResourceSchemaVersion = resourceSchemaVersions.Current[resourceTypeName];
			// When the current version has no entry, this falls back to an empty list.
			List<UpgradeMessage> messages = upgradeLogsElement.Deserialize<SerializableDictionary<string, List<UpgradeMessage>>>()
				.Get(currentResourceSchemaVersion.ToString()) ?? new List<UpgradeMessage>();
			return messages;
		}

		return System.Array.Empty<UpgradeMessage>();
	}

	private static XElement UpgradeLogsElement(XElement resourceXml) => resourceXml.GetOrCreateElement(UpgradeLogsName);
}
