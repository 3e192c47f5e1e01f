using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Jobs;

namespace ObmeDor.FinancialDimensions;

/// <summary>
/// Creates (or finds) the pipeline of one dimension a connector reports. DimensionPipeline is set
/// once the job has run.
/// </summary>
public interface IInitializeDimensionJob : IJob
{
    /// <summary>The dimension's id as the source dimensions record it.</summary>
    string EncodedDimensionId { get; }

    string DimensionName { get; }

    IPipeline DimensionPipeline { get; }
}
