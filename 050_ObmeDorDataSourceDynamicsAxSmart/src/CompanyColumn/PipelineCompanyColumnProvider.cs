/*
 * Finds the company column in a pipeline's own schema. The loader's company column is tried first
 * and looked up by its id. If that gives nothing, the column id returned by the lookup provider is
 * used instead.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
    public class PipelineCompanyColumnProvider : IPipelineCompanyColumnProvider
    {
        private readonly IPipeline _pipeline;
        private readonly ILoaderCompanyColumnProvider _loaderCompanyColumnProvider;
        private readonly ILookupCompanyColumnProvider _lookupCompanyColumnProvider;

        public PipelineCompanyColumnProvider(IPipeline pipeline, ILoaderCompanyColumnProvider loaderCompanyColumnProvider, ILookupCompanyColumnProvider lookupCompanyColumnProvider)
        {
            _pipeline = pipeline;
            _loaderCompanyColumnProvider = loaderCompanyColumnProvider;
            _lookupCompanyColumnProvider = lookupCompanyColumnProvider;
        }

        public IColumn GetCompanyColumn()
        {
            return _loaderCompanyColumnProvider.GetCompanyColumn()
                .Safe(c => GetColumn(c.Id))
                ?? _lookupCompanyColumnProvider.GetCompanyColumn()
                .Safe(GetColumn);
        }

        private IColumn GetColumn(ColumnId columnId)
        {
            // Both candidates are resolved by id through the pipeline's schema instead of being
            // returned as they were found.
            return _pipeline.Schema[columnId];
        }
    }
}
