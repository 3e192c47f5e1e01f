namespace ObmeDor.Core.IncrementalLoad;

/// <summary>
/// The range of source timestamps a table holds: a <see cref="MaterializedRange"/>, or
/// <see cref="NotMaterialized"/> when nothing was loaded yet.
/// </summary>
public interface IMaterializedRange
{
}
