/*
 * Derives source load settings for a table loader and a virtual data supplier; the result carries
 * the supplier, the settings and a validity flag.
 */
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSupplierDerivedSourceLoadSettingsProvider
{
    IDataSupplierDerivedSourceLoadSettingsResult GetDerivedSourceLoadSettings(IFromDataSourceTableLoader loader, IVirtualDataSupplier dataSupplier);
}

public interface IDataSupplierDerivedSourceLoadSettingsResult
{
    bool IsDataSupplierValid { get; }
    IVirtualDataSupplier DataSupplier { get; }
    DerivedSourceLoadSettings Settings { get; }
}
