/*
 * Derives source load settings for a table-based loader and returns them as a result object.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataSourceTableLoaderDerivedSourceLoadSettingsProvider
{
    IFromDataSourceTableLoaderDerivedSourceLoadSettingsResult GetDerivedSourceLoadSettings(IFromDataSourceTableLoader loader);
}

/// <summary>
/// Pairs a data source validity flag with a list of per-data-supplier derived settings.
/// </summary>
public interface IFromDataSourceTableLoaderDerivedSourceLoadSettingsResult
{
    bool IsDataSourceValid { get; }
    IReadOnlyList<IDataSupplierDerivedSourceLoadSettingsResult> Settings { get; }
}
