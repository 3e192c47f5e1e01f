using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using Serilog;

namespace ObmeDor.FinancialDimensions;

/// <summary>
/// Records the dimensions just initialized on the data source (KnownSourceDimensions): each one,
/// enabled, with a reference to its pipeline, replacing an earlier record of the same type and id;
/// the records of other dimensions stay. The connector's metadata replaces the stored one when it
/// has any.
/// </summary>
public class RecordSourceDimensionsJob : Job
{
    private readonly IConfiguredDataSource _dataSource;
    private readonly string _sourceDimensionType;
    private readonly InitializeDimensionsJob _initializeDimensionsJob;
    private readonly ILoadMetadataJob _loadMetadataJob;
    private readonly IPipelineReferenceStateFactory _pipelineReferenceStateFactory;

    public RecordSourceDimensionsJob(IConfiguredDataSource dataSource, string sourceDimensionType,
        InitializeDimensionsJob initializeDimensionsJob, ILoadMetadataJob loadMetadataJob,
        IPipelineReferenceStateFactory pipelineReferenceStateFactory)
    {
        _dataSource = dataSource;
        _sourceDimensionType = sourceDimensionType;
        _initializeDimensionsJob = initializeDimensionsJob;
        _loadMetadataJob = loadMetadataJob;
        _pipelineReferenceStateFactory = pipelineReferenceStateFactory;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        var added = _initializeDimensionsJob.InitializeDimensionJobs
            .Where(j => j.DimensionPipeline != null)
            .Select(j => new SourceDimension(j.DimensionName, j.DimensionName, j.EncodedDimensionId, _sourceDimensionType, true,
                _pipelineReferenceStateFactory.CreateReferenceState(j.DimensionPipeline)))
            .ToList();

        var known = _dataSource.KnownSourceDimensions;
        var kept = (known?.SourceDimensions ?? []).Where(d => !added.Any(a => a.DimensionType == d.DimensionType && a.Id == d.Id));

        _dataSource.KnownSourceDimensions = new KnownSourceDimensions(kept.Concat(added).ToList(),
            _loadMetadataJob.Metadata ?? known?.Metadata);
    }
}
