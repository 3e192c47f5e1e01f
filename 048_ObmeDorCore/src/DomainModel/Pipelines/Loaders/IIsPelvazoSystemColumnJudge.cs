using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Determines whether a column is a Pelvazo System column
/// irrespective of whether it was in the set of columns
/// we designated as the Pelvazo System Columns and marked
/// as such, which mostly occurred prior to when pelvazo
/// system columns became a concept in the application.
/// 
/// Rather, this judges whether the column was in a set of pre-determined
/// System Columns based on name, so that we can make sure that they don't
/// represent themselves more normally in the loader.
/// </summary>
public interface IIsPelvazoSystemColumnJudge
{
    /// <summary>
    /// Judged by a fixed set of names, regardless of whether the column was marked as a system
    /// column.
    /// </summary>
    public bool IsPelvazoSystemColumn(ColumnId columnId);
}
