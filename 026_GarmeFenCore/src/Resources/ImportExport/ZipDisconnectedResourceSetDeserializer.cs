using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Text;

namespace GarmeFen.Core.Resources.ImportExport;

/// <summary>
/// Reads the zip ZippedXmlDisconnectedResourceSetSerializer writes (IZipDisconnectedResourceSetDeserializer): the
/// metadata document, then each item document, put under the container whose folder holds it ("A/_resource.xml" is the
/// container A, "A/B.xml" its child); items at the top are the roots, and the top "Supporting Resources" container is
/// the supporting folder.
/// </summary>
[SingleInstance(As = new[] { typeof(IZipDisconnectedResourceSetDeserializer) })]
public class ZipDisconnectedResourceSetDeserializer : IZipDisconnectedResourceSetDeserializer
{
	private readonly IUnsignedXmlDisconnectedResourceItemSerializer _itemSerializer;

	public ZipDisconnectedResourceSetDeserializer(IUnsignedXmlDisconnectedResourceItemSerializer itemSerializer)
	{
		_itemSerializer = itemSerializer;
	}

	public DisconnectedResourceSet Create(byte[] data)
	{
		var resourceSet = new DisconnectedResourceSet();
		var containers = new Dictionary<string, DisconnectedResourceItem<Resource>>();
		using (var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
		{
			var entries = zip.Entries
				.Where(e => e.Name.Length > 0 && e.FullName.EndsWith(ZippedXmlDisconnectedResourceSetSerializer.Extension))
				.Select(e => new { Entry = e, Path = e.FullName.Substring(0, e.FullName.Length - ZippedXmlDisconnectedResourceSetSerializer.Extension.Length).Split('/') })
				.ToList();
			foreach (var entry in entries.Where(e => e.Path.Length == 1 && e.Path[0] == ZipFolderStructureGenerator.MetadataFileName).ToList())
			{
				resourceSet.Metadata.RootFolderPath = Load(entry.Entry).Root?.Element(nameof(resourceSet.Metadata.RootFolderPath))?.Value.NullIfEmpty();
				entries.Remove(entry);
			}

			// A container's own document names its folder, so parents (fewer folder levels) come first.
			foreach (var entry in entries.OrderBy(e => FolderPath(e.Path).Length))
			{
				var isContainer = entry.Path.Last() == ZipFolderStructureGenerator.FolderResourceName;
				var itemPath = FolderPath(entry.Path);
				var parentPath = string.Join("/", itemPath.Take(itemPath.Length - 1));
				foreach (var item in _itemSerializer.Deserialize(Load(entry.Entry)))
				{
					if (parentPath.Length == 0)
					{
						resourceSet.SerializableRootResources.Add(item);
					}
					else
					{
						(containers.TryGetValue(parentPath, out var parent) ? parent.Children : resourceSet.SerializableRootResources).Add(item);
					}

					if (isContainer)
					{
						containers[string.Join("/", itemPath)] = item;
						if (parentPath.Length == 0 && item.Resource is Folder && item.Resource.Name.DefaultCultureValue == DisconnectedResourceSet.SupportingFolderName)
						{
							resourceSet.SupportingFolder = item;
						}
					}
				}
			}
		}
		return resourceSet;
	}

	private static string[] FolderPath(string[] entryPath) =>
		entryPath.Last() == ZipFolderStructureGenerator.FolderResourceName ? entryPath.Take(entryPath.Length - 1).ToArray() : entryPath;

	private static XDocument Load(ZipArchiveEntry entry)
	{
		using (var stream = entry.Open())
		{
			return XDocument.Load(stream);
		}
	}
}
