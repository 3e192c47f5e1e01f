/*
 * Converts summarized settings to and from the shared setting-collection model through the same
 * visitors. Unlike the collection and overrides converters, it writes no Version and reads none
 * back.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.SerializationModel;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSource.Settings;

namespace ObmeDor.UI.Resources.Serialization.Converters;

[SingleInstance(As = new[] { typeof(IDataSourceSummarizedSettingsSerializationConverter) })]
public class
	DataSourceSummarizedSettingsSerializationConverter : ReferenceTypeConverter<IDataSourceSummarizedSettings,
		SDataSourceSettingCollection>,
		IDataSourceSummarizedSettingsSerializationConverter
{
	protected override SDataSourceSettingCollection ToSerializationModelWhenNotNull(
		IDataSourceSummarizedSettings domainModel)
	{
		var settingSerializer = new DataSourceSettingSerializerVisitor();

		return new SDataSourceSettingCollection
		{
			Settings = domainModel.Settings.Select(s => s.Accept(settingSerializer)).ToList(),
		};
	}

	// No version is parsed here, so a model without a version string still loads.
	protected override IDataSourceSummarizedSettings ToDomainModelWhenNotNull(
		SDataSourceSettingCollection serializationModel)
	{
		var settingDeserializer = new DataSourceSettingDeserializerVisitor();

		// ToList materializes the deserialized settings before they reach the constructor.
		return
			new DataSourceSummarizedSettings(
											 serializationModel.Settings.Select(s => s.Accept(settingDeserializer)).ToList());
	}
}
