using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.Relational.Profiling;

/// <summary>
/// A job that detects relationships (from the data, the source databases or date columns) and
/// imports them into the model.
/// </summary>
public interface IRelationshipDetectionJob : IJob
{
}
