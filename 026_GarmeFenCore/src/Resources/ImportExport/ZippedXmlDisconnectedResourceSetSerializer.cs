/*
 * Packs a resource set into an in-memory zip. It writes one metadata document holding the root
 * folder path, then one XML entry per item at the path the folder-structure generator chooses.
 * Each item is serialised by the item serializer at the given export version.
 */
using System.IO;
using System.IO.Compression;
using System.Xml.Linq;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Resources.ImportExport;

/// <summary>
/// Writes a resource set as a zip of XML documents (IZippedXmlDisconnectedResourceSetSerializer): "metadata.xml" holds
/// the set's metadata, and each item is one document (IUnsignedXmlDisconnectedResourceItemSerializer) at the path
/// IZipFolderStructureGenerator gives it, plus ".xml". ZipDisconnectedResourceSetDeserializer reads it back.
/// </summary>
[SingleInstance(As = new[] { typeof(IZippedXmlDisconnectedResourceSetSerializer) })]
public class ZippedXmlDisconnectedResourceSetSerializer : IZippedXmlDisconnectedResourceSetSerializer
{
	internal const string Extension = ".xml";
	internal const string MetadataRootName = nameof(DisconnectedResourceSetMetadata);

	private readonly IZipFolderStructureGenerator _folderStructureGenerator;
	private readonly IUnsignedXmlDisconnectedResourceItemSerializer _itemSerializer;

	public ZippedXmlDisconnectedResourceSetSerializer(IZipFolderStructureGenerator folderStructureGenerator, IUnsignedXmlDisconnectedResourceItemSerializer itemSerializer)
	{
		_folderStructureGenerator = folderStructureGenerator;
		_itemSerializer = itemSerializer;
	}

	public byte[] Serialize(DisconnectedResourceSet resourceSet, ExportVersion exportVersion)
	{
		using (var stream = new MemoryStream())
		{
			// leaveOpen is true because disposing the archive writes the zip's central directory
			// into the stream. The stream must stay readable so ToArray can run after this using
			// block ends.
			using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
			{
				// The metadata entry goes first, named by MetadataFileName plus the extension.
				Write(zip, ZipFolderStructureGenerator.MetadataFileName,
					new XDocument(new XElement(MetadataRootName, new XElement(nameof(resourceSet.Metadata.RootFolderPath), resourceSet.Metadata.RootFolderPath))));
				foreach (var zipItem in _folderStructureGenerator.GetZipItems(resourceSet))
				{
					// Leading slashes are trimmed so entry names are relative, e.g.
					// "/Reports/Sales" becomes the entry "Reports/Sales.xml".
					Write(zip, zipItem.FilePathWithoutExtension.TrimStart('/'), _itemSerializer.Serialize(zipItem.Item, exportVersion));
				}
			}
			return stream.ToArray();
		}
	}

	private static void Write(ZipArchive zip, string pathWithoutExtension, XDocument document)
	{
		using (var entryStream = zip.CreateEntry(pathWithoutExtension + Extension).Open())
		{
			document.Save(entryStream);
		}
	}
}
