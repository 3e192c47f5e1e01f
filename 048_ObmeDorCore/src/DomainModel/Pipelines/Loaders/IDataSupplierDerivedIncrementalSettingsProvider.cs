using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Provides an interface to get incremental settings for a virtual data supplier as derived from the primary data supplier.
/// </summary>
public interface IDataSupplierDerivedIncrementalSettingsProvider
{
    /// <summary>
    /// Derives incremental settings for a virtual data supplier from the primary source's timestamp
    /// column settings.
    /// </summary>
    IDataSupplierDerivedIncrementalSettingsResult GetDerivedIncrementalLoadSettings(IFromDataSourceTableLoader loader,
        IVirtualDataSupplier dataSupplier,
        IncrementalLoadTimestampColumnSettings primaryDataSourceIncrementalSettings);
}

public interface IDataSupplierDerivedIncrementalSettingsResult
{
    /// <summary>
    /// Reports whether the data supplier could be used for the derived settings.
    /// </summary>
    bool IsDataSupplierValid { get; }
    IIncrementalLoadSettings Settings { get; }
}
