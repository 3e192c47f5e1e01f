using System.IO;
using System.Xml.Linq;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Resources.ImportExport;

/// <summary>
/// Builds a resource set from exported bytes: the zip the export writes (IZipDisconnectedResourceSetDeserializer), or
/// one XML document, an exported item or a bare resource (IXmlDisconnectedResourceSetFactory), whose items are the roots.
/// </summary>
[SingleInstance(As = new[] { typeof(IDisconnectedResourceSetFactory), typeof(IXmlDisconnectedResourceSetFactory) })]
public class DisconnectedResourceSetFactory : IDisconnectedResourceSetFactory, IXmlDisconnectedResourceSetFactory
{
	private readonly IZipDisconnectedResourceSetDeserializer _zipDeserializer;
	private readonly IUnsignedXmlDisconnectedResourceItemSerializer _itemSerializer;

	public DisconnectedResourceSetFactory(IZipDisconnectedResourceSetDeserializer zipDeserializer, IUnsignedXmlDisconnectedResourceItemSerializer itemSerializer)
	{
		_zipDeserializer = zipDeserializer;
		_itemSerializer = itemSerializer;
	}

	public DisconnectedResourceSet Create(byte[] data)
	{
		// A zip starts with the local file header signature "PK\x03\x04".
		if (data.Length >= 4 && data[0] == 'P' && data[1] == 'K' && data[2] == 3 && data[3] == 4)
		{
			return _zipDeserializer.Create(data);
		}
		using (var stream = new MemoryStream(data))
		{
			return Create(XDocument.Load(stream));
		}
	}

	public DisconnectedResourceSet Create(XDocument disconnectedResourceSet)
	{
		var resourceSet = new DisconnectedResourceSet();
		resourceSet.SerializableRootResources.AddRange(_itemSerializer.Deserialize(disconnectedResourceSet));
		return resourceSet;
	}
}
