// Written from its caller SageX3FinancialDimensions (CreateJob for models at source dimensions version 1 and
// up, CreateLegacyJob below) and the NAV connector's job factory of the same shape: the current job creates the
// translated-texts, local-menu and dimensions pipelines, one pipeline per selected dimension and records the
// dimensions' table links as metadata (SageX3CubeModel then adds the calculations and relationships); the legacy
// job also creates the analytical accounting tables' pipelines and updates every pipeline of the data source
// with the dimensions' lookups and links (those tables' pipelines first).
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Serilog;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.FinancialDimensions;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.ModelUpdating;
using Pelvazo.JsonSerialization;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// Both jobs go through the shared IAddDimensionsJobFactory and differ only in the parts passed
    /// to it. Those parts are: which create-pipeline jobs run, whether table links are loaded as
    /// metadata, how existing pipelines are updated, and how pipelines are sorted.
    /// </summary>
    public class SageX3AddFinancialDimensionsJobFactory
    {
        /// <summary>
        /// Also read by the nested initialize-jobs factory and by the pipeline sorters.
        /// </summary>
        private readonly IModel _model;
        private readonly IAddDimensionsJobFactory _addDimensionsJobFactory;
        private readonly ISageX3Dimensions _dimensionsProvider;
        private readonly ISageX3FinancialDimensionPipelineFactory _dimensionPipelineFactory;
        private readonly SageX3FinancialDimensionsPipelineUpdaterFactory _financialDimensionsPipelineUpdaterFactory;
        private readonly SageX3ModelInitializationCreatePipelineJobsFactory _createPipelineJobsFactory;
        private readonly IPipelineCreatedFromTableJudge _pipelineCreatedFromTableJudge;
        private readonly IPipelineReferenceStateFactory _pipelineReferenceStateFactory;

        public SageX3AddFinancialDimensionsJobFactory(
            IModel model,
            IAddDimensionsJobFactory addDimensionsJobFactory,
            ISageX3Dimensions dimensionsProvider,
            ISageX3FinancialDimensionPipelineFactory dimensionPipelineFactory,
            SageX3FinancialDimensionsPipelineUpdaterFactory financialDimensionsPipelineUpdaterFactory,
            SageX3ModelInitializationCreatePipelineJobsFactory createPipelineJobsFactory,
            IPipelineCreatedFromTableJudge pipelineCreatedFromTableJudge,
            IPipelineReferenceStateFactory pipelineReferenceStateFactory)
        {
            _model = model;
            _addDimensionsJobFactory = addDimensionsJobFactory;
            _dimensionsProvider = dimensionsProvider;
            _dimensionPipelineFactory = dimensionPipelineFactory;
            _financialDimensionsPipelineUpdaterFactory = financialDimensionsPipelineUpdaterFactory;
            _createPipelineJobsFactory = createPipelineJobsFactory;
            _pipelineCreatedFromTableJudge = pipelineCreatedFromTableJudge;
            _pipelineReferenceStateFactory = pipelineReferenceStateFactory;
        }

        /// <summary>
        /// Existing pipelines are left as they are (NullPipelineUpdaterFactory) and the schema is
        /// never refreshed. Table links are loaded so the job carries them as its metadata.
        /// </summary>
        public AddDimensionsJob CreateJob(IConfiguredDataSource dataSource, IReadOnlyCollection<string> selection)
        {
            var selectedDimensions = SelectedDimensions(selection);

            return _addDimensionsJobFactory.CreateAddDimensionsJob(
                dataSource,
                new CreatePipelineJobsWrapper(() => _createPipelineJobsFactory.CreateJobs(dataSource)),
                new InitializeJobsFactory(this, selectedDimensions, dataSource, loadTableLinks: true),
                new NullPipelineUpdaterFactory(),
                new DependencyFirstPipelineSorter(_model),
                new NeverRefreshDataSourceSchemaJudge(),
                SourceDimensionType.Financial);
        }

        /// <summary>
        /// Unlike CreateJob, this loads no metadata and gives every pipeline an updater bound to
        /// this data source and selection. Its sorter wraps the dependency-first order with the
        /// table judge.
        /// </summary>
        public AddDimensionsJob CreateLegacyJob(IConfiguredDataSource dataSource, IReadOnlyCollection<string> selection)
        {
            var selectedDimensions = SelectedDimensions(selection);

            return _addDimensionsJobFactory.CreateAddDimensionsJob(
                dataSource,
                new CreatePipelineJobsWrapper(() => _createPipelineJobsFactory.CreateLegacyJobs(dataSource)),
                new InitializeJobsFactory(this, selectedDimensions, dataSource, loadTableLinks: false),
                new PipelineUpdaterLegacyFactoryWrapper(_financialDimensionsPipelineUpdaterFactory, dataSource, selectedDimensions),
                new SageX3PipelineSorter(new DependencyFirstPipelineSorter(_model), _pipelineCreatedFromTableJudge, dataSource),
                new NeverRefreshDataSourceSchemaJudge(),
                SourceDimensionType.Financial);
        }

        /// <summary>
        /// Each selected string becomes a SageX3DimensionCode. ToArray fixes the selection when the
        /// job is built, and an empty selection gives a provider with no codes.
        /// </summary>
        private SageX3SelectedDimensionsProvider SelectedDimensions(IReadOnlyCollection<string> selection)
            => new(_dimensionsProvider, selection.Select(s => new SageX3DimensionCode(s)).ToArray());

        /// <summary>
        /// Adapts a synchronous job list to the async interface. The token is ignored, and an
        /// exception from the delegate is thrown from CreateJobs itself rather than returned in a
        /// faulted Task.
        /// </summary>
        private class CreatePipelineJobsWrapper : IAsyncModelInitializationCreatePipelineJobsFactory
        {
            private readonly System.Func<IEnumerable<ICreatePipelineJob>> _createJobs;

            public CreatePipelineJobsWrapper(System.Func<IEnumerable<ICreatePipelineJob>> createJobs)
            {
                _createJobs = createJobs;
            }

            public Task<IEnumerable<ICreatePipelineJob>> CreateJobs(CancellationToken cancellationToken)
                => Task.FromResult(_createJobs());
        }

        /// <summary>One initialize job per selected dimension; the metadata is the dimensions' table links.</summary>
        private class InitializeJobsFactory : IInitializeDimensionJobsFactory
        {
            /// <summary>
            /// A nested class may read its owner's private fields, so the initialize jobs reuse the
            /// owner's model, pipeline factory and reference state factory without copying them.
            /// </summary>
            private readonly SageX3AddFinancialDimensionsJobFactory _owner;
            private readonly ISageX3AppliedDimensionsProvider _selectedDimensions;
            private readonly IConfiguredDataSource _dataSource;
            private readonly bool _loadTableLinks;

            public InitializeJobsFactory(SageX3AddFinancialDimensionsJobFactory owner, ISageX3AppliedDimensionsProvider selectedDimensions, IConfiguredDataSource dataSource, bool loadTableLinks)
            {
                _owner = owner;
                _selectedDimensions = selectedDimensions;
                _dataSource = dataSource;
                _loadTableLinks = loadTableLinks;
            }

            /// <summary>
            /// Builds one SageX3InitializeFinancialDimensionJob per selected dimension, in the
            /// provider's order. For example, three selected dimensions give three jobs, and none
            /// give an empty array.
            /// </summary>
            public async Task<IReadOnlyList<IInitializeDimensionJob>> CreateJobs(CancellationToken cancellationToken)
            {
                // Cancellation here does reach the provider, unlike in the create-pipeline
                // wrapper.
                var dimensions = await _selectedDimensions.GetSelectedDimensions(_dataSource, cancellationToken).ConfigureAwait(false);

                return dimensions
                    .Select(d => (IInitializeDimensionJob)new SageX3InitializeFinancialDimensionJob(
                        d, _dataSource, _owner._model, _owner._dimensionPipelineFactory, _owner._pipelineReferenceStateFactory))
                    .ToArray();
            }

            /// <summary>
            /// CreateJob passes true and gets the table-links job; CreateLegacyJob passes false and
            /// gets a job whose metadata is null.
            /// </summary>
            public ILoadMetadataJob CreateLoadMetadataJob()
                => _loadTableLinks ? new LoadTableLinksJob(_owner._dimensionsProvider, _dataSource) : new NoMetadataJob();
        }

        /// <summary>
        /// Does nothing when run, and its Metadata is always null.
        /// </summary>
        private sealed class NoMetadataJob : Job, ILoadMetadataJob
        {
            public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

            protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
            {
            }

            public string Metadata => null;
        }

        /// <summary>The metadata SageX3CubeModel reads back: the dimensions' table links, packed.</summary>
        private sealed class LoadTableLinksJob : AsyncJob, ILoadMetadataJob
        {
            private readonly ISageX3Dimensions _dimensions;
            private readonly IConfiguredDataSource _dataSource;

            public LoadTableLinksJob(ISageX3Dimensions dimensions, IConfiguredDataSource dataSource)
            {
                _dimensions = dimensions;
                _dataSource = dataSource;
            }

            public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

            /// <summary>
            /// Reads the links through ISageX3Dimensions. With the caching implementation, a read
            /// already made for this data source is reused rather than sent to the source again.
            /// </summary>
            protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
            {
                var links = await _dimensions.DimensionTableLinks(_dataSource, cancellationToken).ConfigureAwait(false);
                var settings = JsonSettings.Clean;
                // With no formatting, the JSON is written without indentation or line breaks.
                settings.Formatting = Formatting.None;
                Metadata = links.Pack().PelvazoToJson(settings);
            }

            /// <summary>
            /// Null until PerformActionAsync has finished.
            /// </summary>
            public string Metadata { get; private set; }
        }

        /// <summary>
        /// Binds the data source and selection so that the inner factory's three-argument Create
        /// fits the one-argument IDataSourcePipelineUpdaterFactory.
        /// </summary>
        private class PipelineUpdaterLegacyFactoryWrapper : IDataSourcePipelineUpdaterFactory
        {
            private readonly SageX3FinancialDimensionsPipelineUpdaterFactory _innerFactory;
            private readonly IConfiguredDataSource _dataSource;
            private readonly ISageX3AppliedDimensionsProvider _selectedDimensions;

            public PipelineUpdaterLegacyFactoryWrapper(SageX3FinancialDimensionsPipelineUpdaterFactory innerFactory, IConfiguredDataSource dataSource, ISageX3AppliedDimensionsProvider selectedDimensions)
            {
                _innerFactory = innerFactory;
                _dataSource = dataSource;
                _selectedDimensions = selectedDimensions;
            }

            public IDataSourcePipelineUpdater Create(IPipeline pipeline)
                => _innerFactory.Create(pipeline, _dataSource, _selectedDimensions);
        }

        private class NeverRefreshDataSourceSchemaJudge : IShouldRefreshDataSourceSchemaJudge
        {
            /// <summary>
            /// Always returns a completed false, so this job never asks for the schema to be
            /// refreshed.
            /// </summary>
            public Task<bool> ShouldRefreshSchema(CancellationToken cancellation) => Task.FromResult(false);
        }

        private class NullPipelineUpdaterFactory : IDataSourcePipelineUpdaterFactory
        {
            /// <summary>
            /// Returns a new NullDataSourcePipelineUpdater for every pipeline, whatever the
            /// pipeline is.
            /// </summary>
            public IDataSourcePipelineUpdater Create(IPipeline pipeline) => new NullDataSourcePipelineUpdater();
        }
    }
}
