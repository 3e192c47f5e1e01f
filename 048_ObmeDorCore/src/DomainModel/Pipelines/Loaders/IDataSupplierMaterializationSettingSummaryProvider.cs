/*
 * Summarizes the materialization settings for one data supplier, combining the read-only model,
 * parameter resolver, data source setting overrides, filter settings, loader override settings and
 * global date filter settings into a DataSupplierMaterializationSettingSummary; the call can be
 * cancelled.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.Source;
using ObmeDor.SummaryModel;
using System.Threading;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSupplierMaterializationSettingSummaryProvider
{
    DataSupplierMaterializationSettingSummary SummarizeSettings(
        IReadOnlyModel model,
        IDataSupplier dataSupplier,
        IParameterResolver parameterResolver,
        IDataSourceSettingOverrides dataSourceSettingsOverrides,
        LoaderFilterSettings filterSettings,
        FromSourceLoaderOverrideSettings overrideSettings,
        LoaderGlobalDateFilterSettings globalDateFilterSettings, 
        CancellationToken cancellationToken);
}
