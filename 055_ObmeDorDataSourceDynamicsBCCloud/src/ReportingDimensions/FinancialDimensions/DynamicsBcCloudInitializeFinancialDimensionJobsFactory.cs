// Written from its caller (the add-financial-dimensions job factory), like the NAV connector's factory of the
// same name: one job per selected dimension builds its pipeline; the metadata job records the tables linked to
// the dimension set entries (read back by the cube model as DynamicsBcCloudSourceDimensionMetadata).
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Serilog;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsBcCloud.Smart;
using ObmeDor.DataSource.DynamicsBCCloud.Smart.Metadata;
using ObmeDor.FinancialDimensions;
using Pelvazo.JsonSerialization;

namespace ObmeDor.DataSource.DynamicsBCCloud.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// Built for one data source, which every job it creates reuses together with the shared
    /// services.
    /// </summary>
    internal class DynamicsBcCloudInitializeFinancialDimensionJobsFactory : IInitializeDimensionJobsFactory
    {
        private readonly IDynamicsBcCloudAppliedDimensionsProvider _selectedDimensions;
        private readonly IConfiguredDataSource _dataSource;
        private readonly IDynamicsBcCloudFinancialDimensionPipelineFactory _dimensionPipelineFactory;
        private readonly IDimensionTableMappingsProvider _dimensionTableMappingsProvider;
        private readonly IPipelineReferenceStateFactory _pipelineReferenceStateFactory;

        public DynamicsBcCloudInitializeFinancialDimensionJobsFactory(
            IDynamicsBcCloudAppliedDimensionsProvider selectedDimensions,
            IConfiguredDataSource dataSource,
            IDynamicsBcCloudFinancialDimensionPipelineFactory dimensionPipelineFactory,
            IDimensionTableMappingsProvider dimensionTableMappingsProvider,
            IPipelineReferenceStateFactory pipelineReferenceStateFactory)
        {
            _selectedDimensions = selectedDimensions;
            _dataSource = dataSource;
            _dimensionPipelineFactory = dimensionPipelineFactory;
            _dimensionTableMappingsProvider = dimensionTableMappingsProvider;
            _pipelineReferenceStateFactory = pipelineReferenceStateFactory;
        }

        public async Task<IReadOnlyList<IInitializeDimensionJob>> CreateJobs(CancellationToken cancellationToken)
        {
            var dimensions = await _selectedDimensions.GetSelectedDimensions(_dataSource, cancellationToken).ConfigureAwait(false);

            // The jobs are created eagerly and fixed by ToArray, so enumerating the list again
            // yields the same job objects. An empty selection gives an empty list.
            return dimensions.Select(d => (IInitializeDimensionJob)new InitializeDimensionJob(d, _dataSource, _dimensionPipelineFactory)).ToArray();
        }

        /// <summary>
        /// Returns a new job on each call; when the provider is the caching one, repeated jobs in
        /// the same scope share a single read of the mappings.
        /// </summary>
        public ILoadMetadataJob CreateLoadMetadataJob() => new LoadTableLinksJob(_dimensionTableMappingsProvider, _dataSource);

        private sealed class InitializeDimensionJob : Job, IInitializeDimensionJob
        {
            private readonly DynamicsBcCloudDimension _dimension;
            private readonly IConfiguredDataSource _dataSource;
            private readonly IDynamicsBcCloudFinancialDimensionPipelineFactory _dimensionPipelineFactory;

            public InitializeDimensionJob(DynamicsBcCloudDimension dimension, IConfiguredDataSource dataSource,
                IDynamicsBcCloudFinancialDimensionPipelineFactory dimensionPipelineFactory)
            {
                _dimension = dimension;
                _dataSource = dataSource;
                _dimensionPipelineFactory = dimensionPipelineFactory;
            }

            /// <summary>
            /// The code's raw value doubles as the dimension's id, so two dimensions with the same
            /// code get the same id.
            /// </summary>
            public string EncodedDimensionId => _dimension.Code.Value;

            public string DimensionName => _dimension.Name;

            /// <summary>
            /// Null until PerformAction has run.
            /// </summary>
            public IPipeline DimensionPipeline { get; private set; }

            public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

            /// <summary>
            /// Synchronous because the pipeline factory's Create is synchronous; the token is not
            /// used.
            /// </summary>
            protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
                => DimensionPipeline = _dimensionPipelineFactory.Create(_dimension, _dataSource);
        }

        private sealed class LoadTableLinksJob : AsyncJob, ILoadMetadataJob
        {
            private readonly IDimensionTableMappingsProvider _dimensionTableMappingsProvider;
            private readonly IConfiguredDataSource _dataSource;

            public LoadTableLinksJob(IDimensionTableMappingsProvider dimensionTableMappingsProvider, IConfiguredDataSource dataSource)
            {
                _dimensionTableMappingsProvider = dimensionTableMappingsProvider;
                _dataSource = dataSource;
            }

            public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

            protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
            {
                var mappings = await _dimensionTableMappingsProvider.GetAllMappings(_dataSource, cancellationToken).ConfigureAwait(false);
                // Only table names are kept, with duplicates removed; for example, mappings for
                // tables A, A and B give metadata listing A and B.
                var metadata = new DynamicsBcCloudSourceDimensionMetadata(mappings.Select(m => m.TableName).Distinct().ToArray());
                var settings = JsonSettings.Clean;
                // Sets formatting to None on the settings object, so the stored JSON is written
                // without indentation.
                settings.Formatting = Formatting.None;
                Metadata = metadata.PelvazoToJson(settings);
            }

            /// <summary>
            /// Null until the job has completed.
            /// </summary>
            public string? Metadata { get; private set; }
        }
    }
}
