/*
 * Converts summarized data source settings to and from the shared SDataSourceSettingCollection
 * model, converting every setting through the injected setting converter.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.DataSources
{
    [SingleInstance(As = [typeof(IDataSourceSummarizedSettingsSerializationConverter)])]
    public class DataSourceSummarizedSettingsSerializationConverter : ReferenceTypeConverter<IDataSourceSummarizedSettings, SDataSourceSettingCollection>, IDataSourceSummarizedSettingsSerializationConverter
    {
        private IDataSourceSettingConverter settingConverter;

        public DataSourceSummarizedSettingsSerializationConverter(IDataSourceSettingConverter settingConverter)
        {
            this.settingConverter = settingConverter;
        }

        protected override SDataSourceSettingCollection ToSerializationModelWhenNotNull(IDataSourceSummarizedSettings domainModel)
        {
            // Unlike the collection and overrides converters, this writes no Version, so a model
            // produced here keeps whatever default Version the model type has.
            return new SDataSourceSettingCollection
            {
                Settings = domainModel.Settings.Select(s => settingConverter.ToSerializationModel(s)).ToList()
            };
        }

        protected override IDataSourceSummarizedSettings ToDomainModelWhenNotNull(SDataSourceSettingCollection serializationModel)
        {
            // Reading ignores any Version in the model and builds the result from the converted
            // settings alone.
            return new DataSourceSummarizedSettings(
                serializationModel.Settings.Select(s => settingConverter.ToDomainModel(s)).ToList());
        }
    }
}
