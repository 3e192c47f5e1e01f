/*
 * Converts a data source setting collection between its domain form and its serialization model in
 * both directions. Each individual setting is handed to the injected setting converter, and the
 * collection's Version is carried as a string.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.DataSources
{
    [SingleInstance(As = [typeof(IDataSourceSettingCollectionSerializationConverter)])]
    public class DataSourceSettingCollectionSerializationConverter : ReferenceTypeConverter<IDataSourceSettingCollection, SDataSourceSettingCollection>, IDataSourceSettingCollectionSerializationConverter
    {
        private IDataSourceSettingConverter settingConverter;

        public DataSourceSettingCollectionSerializationConverter(IDataSourceSettingConverter settingConverter)
        {
            this.settingConverter = settingConverter;
        }

        protected override SDataSourceSettingCollection ToSerializationModelWhenNotNull(IDataSourceSettingCollection domainModel)
        {
            // Version is written with Version.ToString, so a version of 1.2 becomes "1.2"; the
            // reading side turns it back with Version.Parse.
            return new SDataSourceSettingCollection
            {
                Settings = domainModel.Settings.Select(s => settingConverter.ToSerializationModel(s)).ToList(),
                Version = domainModel.Version.ToString()
            };
        }

        protected override IDataSourceSettingCollection ToDomainModelWhenNotNull(SDataSourceSettingCollection serializationModel)
        {
            // The settings go in as a deferred Select query, so each setting is converted only
            // when the sequence is enumerated; Version.Parse throws on a null or malformed version
            // string.
            return new DataSourceSettingCollection(
                serializationModel.Settings.Select(s => settingConverter.ToDomainModel(s)), 
                Version.Parse(serializationModel.Version));
        }
    }
}
