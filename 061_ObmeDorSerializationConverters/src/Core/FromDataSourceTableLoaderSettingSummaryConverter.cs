/*
 * Maps a table-based loader's settings summary to SFromDataSourceTableLoaderSettingSummary and
 * back. The summary holds a data source id, refresh settings, a schema and a table. Plain values
 * are copied directly. Only the refresh settings pass through the injected summarized-settings
 * converter, the same converter interface the query loader uses. Both methods carry the same four
 * values, so a summary written by one is read back whole by the other.
 */
using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core
{
    [SingleInstance(As = new[] { typeof(IFromDataSourceTableLoaderSettingSummaryConverter) })]
    public class FromDataSourceTableLoaderSettingSummaryConverter : ReferenceTypeConverter<FromDataSourceTableLoaderRefreshSchemaSettingSummary, SFromDataSourceTableLoaderSettingSummary>, IFromDataSourceTableLoaderSettingSummaryConverter
    {
        // Set once in the constructor, so the single Autofac instance shares it across every
        // conversion.
        private readonly IDataSourceSummarizedSettingsSerializationConverter _dataSourceSummarizedSettingsSerializationConverter;

        public FromDataSourceTableLoaderSettingSummaryConverter(IDataSourceSummarizedSettingsSerializationConverter dataSourceSummarizedSettingsSerializationConverter)
        {
            _dataSourceSummarizedSettingsSerializationConverter = dataSourceSummarizedSettingsSerializationConverter;
        }

        protected override SFromDataSourceTableLoaderSettingSummary ToSerializationModelWhenNotNull(FromDataSourceTableLoaderRefreshSchemaSettingSummary domainModel)
        {
            return new SFromDataSourceTableLoaderSettingSummary()
            {
                DataSourceId = domainModel.DataSourceId,
                DataSourceRefreshSettings = _dataSourceSummarizedSettingsSerializationConverter.ToSerializationModel(domainModel.DataSourceRefreshSettings),
                Schema = domainModel.Schema,        
                Table = domainModel.Table
            };
        }

        protected override FromDataSourceTableLoaderRefreshSchemaSettingSummary ToDomainModelWhenNotNull(SFromDataSourceTableLoaderSettingSummary serializationModel)
        {
            // The argument order (id, settings, schema, table) must follow the constructor's
            // parameters. This differs from the named setters above, where order is free.
            return new FromDataSourceTableLoaderRefreshSchemaSettingSummary(serializationModel.DataSourceId,
                                                                         _dataSourceSummarizedSettingsSerializationConverter.ToDomainModel(serializationModel.DataSourceRefreshSettings),
                                                                         serializationModel.Schema,
                                                                         serializationModel.Table);
        }
    }
}
