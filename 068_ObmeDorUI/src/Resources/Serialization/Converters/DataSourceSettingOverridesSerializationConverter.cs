/*
 * Converts data source setting overrides to and from the same SDataSourceSettingCollection model
 * used for full collections. It uses the same two visitors and version string, so overrides and
 * collections share one stored shape.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.SerializationModel;
using ObmeDor.UI.DataSource;

namespace ObmeDor.UI.Resources.Serialization.Converters;

[SingleInstance(As = new[] { typeof(IDataSourceSettingOverridesSerializationConverter) })]
public class
	DataSourceSettingOverridesSerializationConverter : ReferenceTypeConverter<IDataSourceSettingOverrides,
		SDataSourceSettingCollection>,
		IDataSourceSettingOverridesSerializationConverter
{
	protected override SDataSourceSettingCollection ToSerializationModelWhenNotNull(IDataSourceSettingOverrides domainModel)
	{
		var settingSerializer = new DataSourceSettingSerializerVisitor();

		return new SDataSourceSettingCollection
		{
			Settings = domainModel.Settings.Select(s => s.Accept(settingSerializer)).ToList(),
			Version = domainModel.Version.ToString(),
		};
	}

	// A missing or malformed version string makes Version.Parse throw, so the whole overrides
	// object fails to load.
	protected override IDataSourceSettingOverrides ToDomainModelWhenNotNull(SDataSourceSettingCollection serializationModel)
	{
		var settingDeserializer = new DataSourceSettingDeserializerVisitor();

		return new DataSourceSettingOverrides(serializationModel.Settings.Select(s => s.Accept(settingDeserializer)),
											  Version.Parse(serializationModel.Version));
	}
}
