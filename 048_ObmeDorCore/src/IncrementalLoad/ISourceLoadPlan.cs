namespace ObmeDor.Core.IncrementalLoad;

/// <summary>
/// How a source table is loaded: fully, fully by partition, incrementally (with or without
/// deletes) or by partition.
/// </summary>
public interface ISourceLoadPlan : ISourceMaterializationPlan
{
}
