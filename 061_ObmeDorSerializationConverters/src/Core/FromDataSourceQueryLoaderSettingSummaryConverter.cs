/*
 * Maps a query-based loader's settings summary to SFromDataSourceQueryLoaderSettingSummary and
 * back. The summary holds a data source id, a query and the data source's refresh settings. The id
 * and query are copied as they are, while the refresh settings go through the injected
 * summarized-settings converter in both directions.
 */
using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core
{
    [SingleInstance(As = new[] { typeof(IFromDataSourceQueryLoaderSettingSummaryConverter) })]
    public class FromDataSourceQueryLoaderSettingSummaryConverter : ReferenceTypeConverter<FromDataSourceQueryLoaderRefreshSchemaSettingSummary, SFromDataSourceQueryLoaderSettingSummary>, IFromDataSourceQueryLoaderSettingSummaryConverter
    {
        private readonly IDataSourceSummarizedSettingsSerializationConverter _dataSourceSummarizedSettingsSerializationConverter;

        public FromDataSourceQueryLoaderSettingSummaryConverter(IDataSourceSummarizedSettingsSerializationConverter dataSourceSummarizedSettingsSerializationConverter)
        {
            _dataSourceSummarizedSettingsSerializationConverter = dataSourceSummarizedSettingsSerializationConverter;
        }

        protected override SFromDataSourceQueryLoaderSettingSummary ToSerializationModelWhenNotNull(FromDataSourceQueryLoaderRefreshSchemaSettingSummary domainModel)
        {
            // Properties are set by name, so their order here does not matter. Only the nested
            // refresh settings need conversion.
            return new SFromDataSourceQueryLoaderSettingSummary()
            {
                Query = domainModel.Query,
                DataSourceId = domainModel.DataSourceId,
                DataSourceRefreshSettings = _dataSourceSummarizedSettingsSerializationConverter.ToSerializationModel(domainModel.DataSourceRefreshSettings)
            };
        }

        protected override FromDataSourceQueryLoaderRefreshSchemaSettingSummary ToDomainModelWhenNotNull(SFromDataSourceQueryLoaderSettingSummary serializationModel)
        {
            // Constructor arguments are positional: id, converted refresh settings, then query.
            // This differs from the property order above, so keep it in step with the constructor
            // when editing.
            return new FromDataSourceQueryLoaderRefreshSchemaSettingSummary(serializationModel.DataSourceId,
                                                                         _dataSourceSummarizedSettingsSerializationConverter.ToDomainModel(serializationModel.DataSourceRefreshSettings),
                                                                         serializationModel.Query);
        }
    }
}
