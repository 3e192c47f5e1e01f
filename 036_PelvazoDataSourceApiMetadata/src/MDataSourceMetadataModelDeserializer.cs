/*
 * Reads metadata JSON into the model, taking enums by name and handling MQueryable values with its
 * own converter.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Pelvazo.DataSource.Api.Metadata.Serialization;

namespace Pelvazo.DataSource.Api.Metadata;

public class MDataSourceMetadataModelDeserializer
{
	public MDataSourceMetadataModel? Deserialize(string json)
	{
		return JsonConvert.DeserializeObject<MDataSourceMetadataModel>(json, new StringEnumConverter(), new MQueryableConverter());
	}
}
