namespace ObmeDor.Core.IncrementalLoad;

/// <summary>
/// What processing does with a pipeline's source table: load it by one of the
/// <see cref="ISourceLoadPlan"/>s, or skip it (<see cref="SkipSourceMaterializationPlan"/>).
/// </summary>
public interface ISourceMaterializationPlan
{
}
