/*
 * Asynchronously builds a named pipeline that loads from a query against a configured data source.
 * The source's capabilities are fetched first because they decide two things: the default load
 * type put into the loader state, and whether deletes are synchronized. A new loader holds a
 * reference state for the source plus the injected reference, derived-settings and
 * schema-transformer services. Its staging schema seeds a pass-through initial step.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Localization;
using ObmeDor.Core.Source;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Factories {
  internal class FromSourceQueryPipelineFactory : IFromSourceQueryPipelineFactory {

        public FromSourceQueryPipelineFactory(IPipelineFactory pipelineFactory, IDataSourceReferenceFactory dataSourceReferenceFactory, IDerivedSourceLoadSettingsProvider derivedSourceLoadSettingsProvider, IDataSourceReferenceStateFactory domainReferenceProvider, IFromDataSourceQueryStagingSchemaTransformer stagingSchemaTransformer) {
            this.pipelineFactory                = pipelineFactory;
            this.dataSourceReferenceFactory     = dataSourceReferenceFactory;
            this.derivedSourceLoadSettingsProvider = derivedSourceLoadSettingsProvider;
            this.domainReferenceProvider        = domainReferenceProvider;
            this.stagingSchemaTransformer       = stagingSchemaTransformer;
        }

        public async Task<IPipeline<IFromDataSourceQueryLoader>> CreatePipeline(LocalizableString name, IConfiguredDataSource dataSource, CancellationToken cancellationToken) {
            // The token is passed through, so cancelling it during the capability lookup ends the
            // call before any loader or pipeline is built. ConfigureAwait(false) lets the rest of
            // the method run off the caller's context.
            var capabilities = await dataSource.GetCapabilitiesAsync(cancellationToken).ConfigureAwait(false);
            // SourceLoadTypeHelper derives the default load type from the reported capabilities,
            // so different sources can start with different load types.
            var defaultLoadType = SourceLoadTypeHelper.GetDefaultSourceLoadType(capabilities);

            var loader = new FromDataSourceQueryLoader(new FromDataSourceQueryLoaderState(domainReferenceProvider.CreateReferenceState(dataSource), defaultLoadType), this.dataSourceReferenceFactory, this.derivedSourceLoadSettingsProvider, this.stagingSchemaTransformer);
            // The object initializer runs after the Pipeline is constructed. SynchronizeDeletes is
            // set from the source's HasFrequentDeletions flag. Loader = { ... } assigns a property
            // on the existing loader instead of replacing it. As a result, every new pipeline
            // starts without overriding the source's incremental settings.
            return new Pipeline<IFromDataSourceQueryLoader>(pipelineFactory.CreatePipeline(name, loader, new InitialPassThroughStepState(DomainObjectNames.InitialStep_Name, loader.StagingSchema))) {
                SynchronizeDeletes = new SynchronizeDeletes(capabilities.HasFrequentDeletions),
                Loader = { OverrideSourceIncrementalSettings = false}
            };
        }
        private IPipelineFactory pipelineFactory;
        private IDataSourceReferenceFactory dataSourceReferenceFactory;
        /// <summary>
        /// Produces the data-source reference state stored in each new loader's state.
        /// </summary>
        private IDataSourceReferenceStateFactory domainReferenceProvider;
        private IFromDataSourceQueryStagingSchemaTransformer stagingSchemaTransformer;
        private IDerivedSourceLoadSettingsProvider derivedSourceLoadSettingsProvider;
    }
}
