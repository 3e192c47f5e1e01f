using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// An object that can provide loader overrides
/// based on a column identifier. This is mostly (only?) used
/// for global loader overrides that can affect the settings of columns
/// to be hidden, etc. 
/// </summary>
public interface ILoaderOverrideProvider
{
    /// <summary>
    /// Null means there is no override for this column.
    /// </summary>
    LoaderColumnUpdateOptions? GetOverride(ColumnId columnId);
}
