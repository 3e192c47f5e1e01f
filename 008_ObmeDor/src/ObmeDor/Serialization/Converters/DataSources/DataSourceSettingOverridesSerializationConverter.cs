/*
 * Converts data source setting overrides to and from the same SDataSourceSettingCollection model
 * used for full setting collections. Each setting goes through the injected setting converter, and
 * the Version is stored as a string.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.DataSources
{
    [SingleInstance(As = [typeof(IDataSourceSettingOverridesSerializationConverter)])]
    public class DataSourceSettingOverridesSerializationConverter : ReferenceTypeConverter<IDataSourceSettingOverrides, SDataSourceSettingCollection>, IDataSourceSettingOverridesSerializationConverter
    {
        private IDataSourceSettingConverter settingConverter;

        public DataSourceSettingOverridesSerializationConverter(IDataSourceSettingConverter settingConverter)
        {
            this.settingConverter = settingConverter;
        }

        protected override SDataSourceSettingCollection ToSerializationModelWhenNotNull(IDataSourceSettingOverrides domainModel)
        {
            return new SDataSourceSettingCollection
            {
                Settings = domainModel.Settings.Select(s => settingConverter.ToSerializationModel(s)).ToList(),
                Version = domainModel.Version.ToString()
            };
        }

        protected override IDataSourceSettingOverrides ToDomainModelWhenNotNull(SDataSourceSettingCollection serializationModel)
        {
            // The converted settings are materialized with ToList before construction, so every
            // setting is converted, and any conversion failure surfaces, during this call;
            // Version.Parse throws on a null or malformed version string.
            return new DataSourceSettingOverrides(
                serializationModel.Settings.Select(s => settingConverter.ToDomainModel(s)).ToList(), 
                Version.Parse(serializationModel.Version));
        }
    }
}
