using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Judges whether a particular column in a
/// Loader is a system column that we want
/// to add, and then treat differently from other columns
/// in other ways.
/// </summary>
public interface IIsSystemColumnJudge
{
    /// <summary>
    /// The loader is passed in because whether a column counts as a system column depends on the
    /// loader.
    /// </summary>
    bool IsSystemColumn(ColumnId columnId, ILoader loader);
}
