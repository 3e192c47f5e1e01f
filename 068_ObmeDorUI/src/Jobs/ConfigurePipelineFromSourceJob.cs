/*
 * Configures one pipeline from its data source in two steps: import the source lookups for the
 * pipeline, then have the model updater configure the pipeline from the source. A
 * DataSourceException from the second step is logged as a warning and stored, not rethrown.
 * IsInError then reports the job as failed.
 */
namespace ObmeDor.UI.Jobs
{
    #region Using Directives

    using System.Threading;
    using System.Threading.Tasks;

    using Serilog;

    using Pelvazo.Attributes;
    using ObmeDor.Core.DataSources;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Jobs;
    using ObmeDor.Core.DomainModel.Pipelines.Loaders;
    using ObmeDor.Core.DomainModel.Pipelines.Updaters;
    using ObmeDor.Core.Exceptions;
    using ObmeDor.Core.Jobs;

    #endregion

    public class ConfigurePipelineFromSourceJob
        : PipelineJob,
        IConfigurePipelineFromSourceJob
    {
        /// <summary>
        /// The constructor passes this same pipeline object to the base class; it is kept here
        /// under its loader-specific type because ConfigurePipelineFromSource needs that type.
        /// </summary>
        private readonly IPipeline<IFromDataSourceTableLoader> fromDataSourceTableLoaderPipeline;

        private readonly IDataSourceModelUpdater dataSourceModelUpdater;

        private readonly ISourceLookupsImporter sourceLookupsImporter;

        // The lost constructor, in the form its factory calls.
        public ConfigurePipelineFromSourceJob(IPipeline<IFromDataSourceTableLoader> pipeline, IDataSourceModelUpdater dataSourceModelUpdater, ISourceLookupsImporter sourceLookupsImporter)
            : base(pipeline)
        {
            fromDataSourceTableLoaderPipeline = pipeline;
            this.dataSourceModelUpdater = dataSourceModelUpdater;
            this.sourceLookupsImporter = sourceLookupsImporter;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override async Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
        {
            // This call sits outside the try block, so an exception from the lookup import is not
            // caught here and leaves DataSourceException unset.
            await sourceLookupsImporter.ImportAll(Pipeline, cancellationToken).ConfigureAwait(false);

            try
            {
                await dataSourceModelUpdater.ConfigurePipelineFromSource(
                        fromDataSourceTableLoaderPipeline, cancellationToken)
                    .ConfigureAwait(false);
            }
            catch (DataSourceException ex)
            {
                logger.Warning(ex, "An error occurred whilst configuring pipeline: {Pipeline}", Pipeline.Name.Display);
                // Storing the exception rather than rethrowing turns the failure into the error
                // state checked by IsInError.
                DataSourceException = ex;
            }
        }

        [CanBeNull]
        public DataSourceException DataSourceException { get; private set; }

        /// <summary>
        /// True only after a caught DataSourceException; it stays false when configuration
        /// succeeds.
        /// </summary>
        protected override bool IsInError => DataSourceException != null;
    }
}
