/*
 * Answers, for each kind of loader, whether loading it keeps deleted rows in step: true, false, or
 * null when this can't be told. Table loaders work it out from their derived source load settings.
 * Query loaders from a data source always answer false, and every other loader kind answers true.
 */
using System;
using System.Linq;
using Autofac;
using Autofac.AttributeExtensions;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

[SingleInstance(As = [typeof(ILoaderSynchronizesDeletesJudge)])]
public class LoaderSynchronizesDeletesJudge : ILoaderSynchronizesDeletesJudge
{
    private readonly IFromDataSourceTableLoaderDerivedSourceLoadSettingsProvider fromDataSourceTableLoaderDerivedSourceLoadSettingsProvider;

    public LoaderSynchronizesDeletesJudge(IFromDataSourceTableLoaderDerivedSourceLoadSettingsProvider fromDataSourceTableLoaderDerivedSourceLoadSettingsProvider)
    {
        this.fromDataSourceTableLoaderDerivedSourceLoadSettingsProvider = fromDataSourceTableLoaderDerivedSourceLoadSettingsProvider;
    }

    /// <summary>
    /// Null is returned only for a table loader whose data source or any data supplier is invalid.
    /// </summary>
    public bool? LoaderSynchronizesDeletes(ILoader loader)
    {
        return loader.Match<bool?>(dataSourceTableLoader =>
            {
                var derivedSourceLoadSettings = fromDataSourceTableLoaderDerivedSourceLoadSettingsProvider.GetDerivedSourceLoadSettings(dataSourceTableLoader);

                // Every supplier must sync deletes. For example, with two valid suppliers where
                // one uses IgnoreDeletes, All returns false and so does the method.
                return derivedSourceLoadSettings.IsDataSourceValid &&
                       derivedSourceLoadSettings.Settings.All(ds => ds.IsDataSupplierValid) ? derivedSourceLoadSettings.Settings.All(SettingsSynchronizesDeletes) : null;

            }, dataSourceQueryLoader => false, dateSettingsLoader => true, dataEntryLoader => true, pipelineLoader => true, warehouseQueryLoader => true);
    }

    /// <summary>
    /// Without incremental load settings the answer is false whatever the strategy. PreferDeletes
    /// follows the data source's SupportsRowDeletes capability, and an unknown strategy value
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    private static bool SettingsSynchronizesDeletes(IDataSupplierDerivedSourceLoadSettingsResult dataSupplierSourceLoadSettings)
    {
        return dataSupplierSourceLoadSettings.Settings.IncrementalLoadSettings is not null &&
               dataSupplierSourceLoadSettings.Settings.DeleteHandlingStrategy switch
               {
                   DeleteHandlingStrategy.IgnoreDeletes => false,
                   DeleteHandlingStrategy.PreferDeletes => dataSupplierSourceLoadSettings.DataSupplier.DataSource.Capabilities.SupportsRowDeletes,
                   DeleteHandlingStrategy.EnforceDeletes => true,
                   _ => throw new ArgumentOutOfRangeException(nameof(dataSupplierSourceLoadSettings.Settings.DeleteHandlingStrategy))
               };
    }
}
