/*
 * Produces the per-dimension initialization jobs and the metadata-loading job used when financial
 * dimensions are added to a Dynamics NAV source. CreateJobs asks the applied-dimensions provider
 * for the selected dimensions and builds one DynamicsNavInitializeFinancialDimensionJob per
 * dimension, all sharing the same model, data source and factories. CreateLoadMetadataJob chooses
 * by the model's source dimensions version. Below 2 it returns a job that does nothing and exposes
 * null metadata; otherwise it returns a job that loads all table mappings and stores them as
 * compact JSON.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.FinancialDimensions;
using Pelvazo.Utilities;
using Autofac.AttributeExtensions;
using Newtonsoft.Json;
using Serilog;
using Pelvazo.JsonSerialization;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;

internal class DynamicsNavInitializeFinancialDimensionJobsFactory : IInitializeDimensionJobsFactory
{
    private readonly IReadOnlyModel _model;
    private readonly IDynamicsNavAppliedDimensionsProvider _selectedDimensions;
    private readonly IConfiguredDataSource _dataSource;
	private readonly IDynamicsNavFinancialDimensionPipelineFactory _dimensionPipelineFactory;
    private readonly IDimensionTableMappingsProvider _dimensionTableMappingsProvider;
    private readonly IPipelineReferenceStateFactory _pipelineReferenceStateFactory;

    public DynamicsNavInitializeFinancialDimensionJobsFactory(
        IReadOnlyModel model,
        IDynamicsNavAppliedDimensionsProvider selectedDimensions,
        IConfiguredDataSource dataSource,
		IDynamicsNavFinancialDimensionPipelineFactory dimensionPipelineFactory,
        IDimensionTableMappingsProvider dimensionTableMappingsProvider,
        IPipelineReferenceStateFactory pipelineReferenceStateFactory)
    {
        _model = model;
        _selectedDimensions = selectedDimensions;
        _dataSource = dataSource;
		_dimensionPipelineFactory = dimensionPipelineFactory;
        _dimensionTableMappingsProvider = dimensionTableMappingsProvider;
        _pipelineReferenceStateFactory = pipelineReferenceStateFactory;
    }

    public async Task<IReadOnlyList<IInitializeDimensionJob>> CreateJobs(CancellationToken cancellationToken)
    {
        var dimensions = await _selectedDimensions.GetSelectedDimensions(_dataSource, cancellationToken).ConfigureAwait(false);
        
        // ToArray builds every job once, in the order the provider returned the dimensions. An
        // empty selection yields an empty list.
        return dimensions.Select(CreateInitializeDimensionJob).ToArray();
    }

    private IInitializeDimensionJob CreateInitializeDimensionJob(IDynamicsNavDimension dimension) => new DynamicsNavInitializeFinancialDimensionJob(
        _model,
        dimension,
        _dataSource,
        _dimensionPipelineFactory,
        _pipelineReferenceStateFactory);

    public ILoadMetadataJob CreateLoadMetadataJob()
    {
        // A model at version 1 gets NoMetadataJob, while versions 2 and above get the table-link
        // loading job.
        if (_model.SourceDimensionsVersion < 2)
        {
            return new NoMetadataJob();
        }
        
        return new LoadTableLinksJob(_dimensionTableMappingsProvider, _dataSource);
    }
    
    /// <summary>
    /// Its action is empty and Metadata is always null, so models below version 2 contribute no
    /// dimension metadata.
    /// </summary>
    private sealed class NoMetadataJob : Job, ILoadMetadataJob
    {
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken) {}

        public string? Metadata => null;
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
            // Metadata remains null until this method has run to completion. If fetching the
            // mappings throws, Metadata is never set and the Fail error behavior applies.
            var mappings = await _dimensionTableMappingsProvider.GetAllMappings(_dataSource, cancellationToken).ConfigureAwait(false);
            // Pack turns the materialized mapping array into the metadata object. With
            // Formatting.None, that object is serialized as single-line JSON without indentation.
            var metadata = mappings.ToArray().Pack(); 
            var settings = JsonSettings.Clean;
            settings.Formatting = Formatting.None;
            Metadata = metadata.PelvazoToJson(settings);
        }

        public string? Metadata { get; private set; }
    }
}
