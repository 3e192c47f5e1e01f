namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Provides an interface to <see cref="IFromDataSourceTableLoader"/>'s incremental load settings derived from the primary data source.
/// </summary>
public interface IFromDataSourceTableLoaderDerivedIncrementalSettingsProvider
{
    /// <summary>
    /// Derives the incremental settings for a table loader from its primary data source.
    /// </summary>
    IFromDataSourceTableLoaderDerivedIncrementalSettingsResult GetDerivedIncrementalLoadSettings(IFromDataSourceTableLoader loader);
}

public interface IFromDataSourceTableLoaderDerivedIncrementalSettingsResult
{
    bool IsDataSourceValid { get; }
    /// <summary>
    /// Holds one result per data supplier of the loader.
    /// </summary>
    IReadOnlyList<IDataSupplierDerivedIncrementalSettingsResult> Settings { get; }
}
