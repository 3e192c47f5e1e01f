/*
 * Builds loader company column providers for a pipeline and data source. Both methods wrap the
 * shared pipeline judge for that pipeline and data source and pass the shared source loader
 * provider. They differ only in the candidate selection strategy handed to
 * LoaderCompanyColumnProvider: CompanyColumnProvider for ordinary loaders and
 * LookupSourceCompanyColumnProvider for lookup pipelines.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.DynamicsAx.Api.CompanyColumn;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
    [SingleInstance(As = [typeof(ILoaderCompanyColumnProviderFactory)])]
    public class LoaderCompanyColumnProviderFactory : ILoaderCompanyColumnProviderFactory
    {
        private readonly IPipelineCreatedFromTableJudge _pipelineCreatedFromTableJudge;
        private readonly ISourceLoaderProvider _sourceLoaderProvider;

        public LoaderCompanyColumnProviderFactory(
            IPipelineCreatedFromTableJudge pipelineCreatedFromTableJudge,
            ISourceLoaderProvider sourceLoaderProvider)
        {
            _pipelineCreatedFromTableJudge = pipelineCreatedFromTableJudge;
            _sourceLoaderProvider = sourceLoaderProvider;
        }

        /// <summary>
        /// A new judge and provider are created on every call, so this single-instance factory
        /// keeps no pipeline-specific state.
        /// </summary>
        public ILoaderCompanyColumnProvider Create(IPipeline pipeline, IConfiguredDataSource dataSource)
        {
            var judge = new PipelineIsCreatedFromTableJudge(_pipelineCreatedFromTableJudge, pipeline, dataSource);
            var provider = new CompanyColumnProvider(judge);

            return new LoaderCompanyColumnProvider(pipeline, _sourceLoaderProvider, provider);
        }

        /// <summary>
        /// LookupCompanyColumnProvider calls this on the pipeline that a lookup reads from.
        /// </summary>
        public ILoaderCompanyColumnProvider CreateForLookups(IPipeline pipeline, IConfiguredDataSource dataSource)
        {
            var judge = new PipelineIsCreatedFromTableJudge(_pipelineCreatedFromTableJudge, pipeline, dataSource);
            var provider = new LookupSourceCompanyColumnProvider(judge);

            return new LoaderCompanyColumnProvider(pipeline, _sourceLoaderProvider, provider);
        }
    }
}
