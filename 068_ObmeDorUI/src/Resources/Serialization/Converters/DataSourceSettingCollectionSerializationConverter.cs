/*
 * Converts a data source setting collection to and from its serialization model. Each setting is
 * run through the serializer or deserializer visitor, and the collection's Version is carried as a
 * string.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters;

[SingleInstance(As = new[] { typeof(IDataSourceSettingCollectionSerializationConverter) })]
public class
	DataSourceSettingCollectionSerializationConverter : ReferenceTypeConverter<IDataSourceSettingCollection, SDataSourceSettingCollection>,
														IDataSourceSettingCollectionSerializationConverter
{
	protected override SDataSourceSettingCollection ToSerializationModelWhenNotNull(IDataSourceSettingCollection domainModel)
	{
		// The visitor has no fields, so a fresh instance per call costs nothing and shares no
		// state.
		var settingSerializer = new DataSourceSettingSerializerVisitor();

		return new SDataSourceSettingCollection
		{
			Settings = domainModel.Settings.Select(s => s.Accept(settingSerializer)).ToList(),
			Version = domainModel.Version.ToString(),
		};
	}

	protected override IDataSourceSettingCollection ToDomainModelWhenNotNull(SDataSourceSettingCollection serializationModel)
	{
		var settingDeserializer = new DataSourceSettingDeserializerVisitor();

		// Version.Parse throws on an empty or malformed version string. For example, "1.2" parses
		// but "" does not, so stored collections need a valid version.
		return
			new DataSourceSettingCollection(
											serializationModel.Settings.Select(s => s.Accept(settingDeserializer)),
											Version.Parse(serializationModel.Version));
	}
}
