/*
 * Wraps another input-schema job factory. Both entry points first build the inner merge-schema or
 * refresh-input-schema job, then pass it through one shared step that checks the pipeline's
 * loader. For a from-data-source-table loader, the inner job is wrapped together with a job that
 * clears display-name and description staging overrides. For every other loader kind, the inner
 * job is returned unchanged. The three injected dependencies are used only by the calls that build
 * that extra clearing job.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public class RefreshPipelineLoaderInputSchemaAndCaptionsJobFactory : IRefreshPipelineInputSchemaJobFactory
    {
        /// <summary>
        /// The inner factory builds the actual schema-refresh job; this class only decides whether
        /// to wrap it.
        /// </summary>
        private readonly IRefreshPipelineInputSchemaJobFactory _refreshPipelineInputSchemaJobFactory;
        private readonly ISourceColumnDisplayNameSanitizedNameGenerator _sourceColumnDisplayNameSanitizedNameGenerator;
        private readonly IChangeColumnNameUpdater _changeColumnNameUpdater;

        public RefreshPipelineLoaderInputSchemaAndCaptionsJobFactory(
            IRefreshPipelineInputSchemaJobFactory refreshPipelineInputSchemaJobFactory,
            ISourceColumnDisplayNameSanitizedNameGenerator sourceColumnDisplayNameSanitizedNameGenerator,
            IChangeColumnNameUpdater changeColumnNameUpdater)
        {
            _refreshPipelineInputSchemaJobFactory = refreshPipelineInputSchemaJobFactory;
            _sourceColumnDisplayNameSanitizedNameGenerator = sourceColumnDisplayNameSanitizedNameGenerator;
            _changeColumnNameUpdater = changeColumnNameUpdater;
        }

        public IRefreshPipelineInputSchemaJob CreateForMergeSchema(IReadOnlyModel model, IPipeline pipeline)
        {
            var refreshPipelineInputSchemaJob =
                _refreshPipelineInputSchemaJobFactory.CreateForMergeSchema(model, pipeline);
            return Create(pipeline, refreshPipelineInputSchemaJob);
        }

        public IRefreshPipelineInputSchemaJob CreateForRefreshInputSchema(IReadOnlyModel model, IPipeline pipeline)
        {
            var refreshPipelineInputSchemaJob =
                _refreshPipelineInputSchemaJobFactory.CreateForRefreshInputSchema(model, pipeline);
            return Create(pipeline, refreshPipelineInputSchemaJob);
        }
        
        /// <summary>
        /// Both public methods go through here, so the loader check and wrapping rule apply equally
        /// to merge and refresh jobs. Callers get either the wrapper or the inner job, both typed
        /// as the same interface.
        /// </summary>
        private IRefreshPipelineInputSchemaJob Create(IPipeline pipeline, IRefreshPipelineInputSchemaJob refreshPipelineInputSchemaJob)
        {
            if (IsFromDataSourceTableLoader(pipeline.Loader))
            {
                // Re-types the pipeline to its loader kind so the clearing job can take an
                // IPipeline<IFromDataSourceTableLoader>; this line is reached only after the
                // loader check has passed.
                var fromDataSourcePipeline = new Pipeline<IFromDataSourceTableLoader>(pipeline);
                return new RefreshPipelineLoaderInputSchemaAndCaptionsJob(
                    refreshPipelineInputSchemaJob,
                    CreateClearStagingOverridesJob(fromDataSourcePipeline));
            }

            // Nothing else to clear staging overrides for.
            return refreshPipelineInputSchemaJob;
        }

        /// <summary>
        /// Builds a new column-name sanitizer for each job from the injected name updater and name
        /// generator, and hands it to the clearing job along with the typed pipeline.
        /// </summary>
        private ClearDisplayAndDescriptionStagingOverridesJob CreateClearStagingOverridesJob(
            IPipeline<IFromDataSourceTableLoader> pipeline)
        {
            var analystNameSanitizer = new FromDataSourceTableLoaderColumnNameSanitizer(_changeColumnNameUpdater, _sourceColumnDisplayNameSanitizedNameGenerator);
            return new ClearDisplayAndDescriptionStagingOverridesJob(pipeline, analystNameSanitizer);
        }

        /// <summary>
        /// Matches over all six loader kinds, and only the data source table branch returns true.
        /// Query, date settings, data entry, pipeline and warehouse query loaders therefore never
        /// get the clearing job.
        /// </summary>
        private static bool IsFromDataSourceTableLoader(ILoader loader)
        {
            return loader.Match(
                dataSourceTableLoader => true,
                dataSourceQueryLoader => false,
                dateSettingsLoader => false,
                dataEntryLoader => false,
                pipelineLoader => false,
                warehouseQueryLoader => false
            );
        }
    }
}
