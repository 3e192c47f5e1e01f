/*
 * Decides whether a pipeline should skip materializing source data from one configured data
 * source, returning the first skip reason found or null to go ahead. The checks run in a fixed
 * order: user-disabled, licence or trial, selection, offline, then warehouse storage limit. Each
 * failing check logs at debug level and returns at once, so later checks are never reached. This
 * includes the awaited licence and offline lookups. The constructor only stores the four
 * collaborators the checks use.
 */
using System.Collections.Immutable;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.Licensing;
using IAllModelsLimitInfoManager = ObmeDor.Core.Warehouse.IWarehouseStorageLimitEnforcer;
using Pelvazo.Collections;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class DataSourceSkipReasonProvider : IDataSourceSkipReasonProvider
{
    private readonly ISelectedDataSources selectedDataSources;
    private readonly IShouldConsiderDataSourceOffline shouldConsiderDataSourceOffline;
    private readonly IAllModelsLimitInfoManager allModelsLimitInfoManager;
    private readonly IDataSourceLicenseUsageProvider licenseUsageProvider;

    public DataSourceSkipReasonProvider(ISelectedDataSources selectedDataSources, IShouldConsiderDataSourceOffline shouldConsiderDataSourceOffline,
                                        IAllModelsLimitInfoManager allModelsLimitInfoManager, IDataSourceLicenseUsageProvider licenseUsageProvider)
    {
        this.selectedDataSources = selectedDataSources;
        this.shouldConsiderDataSourceOffline = shouldConsiderDataSourceOffline;
        this.allModelsLimitInfoManager = allModelsLimitInfoManager;
        this.licenseUsageProvider = licenseUsageProvider;
    }

    /// <summary>
    /// Null means no reason to skip. Any non-null value names the first check that failed, so a
    /// source that is both disabled and offline reports DataSourceDisabled.
    /// </summary>
    public async Task<DataSourceMigrationSkipReason?> DataSourceMaterializationSkippedReason(IPipeline<IFromDataSourceLoader> pipeline, IConfiguredDataSource dataSource, ILogger logger, CancellationToken cancellationToken)
    {
        if (dataSource.UserDisabled)
        {
            logger.Debug("Skipping migrating source data for Pipeline {PipelineName:l} from data source {DataSource} because it is disabled by the user",
                         pipeline.Name.Display, dataSource.Name);
            return DataSourceMigrationSkipReason.DataSourceDisabled;
        }

        // The licence lookup is keyed by the data source's package id. It passes only when the
        // package is licensed or still in its trial period.
        var dataSourceLicenseUsage = await licenseUsageProvider.GetLicenseUsage(dataSource.PackageId, cancellationToken);
        if (!dataSourceLicenseUsage.IsLicensedOrInTrialPeriod)
        {
            logger.Debug("Skipping migrating source data for Pipeline {PipelineName:l} from data source {DataSource} because the data source is not licensed",
                         pipeline.Name.Display, dataSource.Name);
            return DataSourceMigrationSkipReason.DataSourceNotLicensed;
        }

        // Selection is matched by Id alone, so a licensed, enabled source that is missing from the
        // selected set is still skipped.
        if (selectedDataSources.None(ds => ds.Id == dataSource.Id))
        {
            logger.Debug("Skipping migrating source data for Pipeline {PipelineName:l} from data source {DataSource} because it is not selected",
                         pipeline.Name.Display, dataSource.Name);
            return DataSourceMigrationSkipReason.DataSourceNotSelected;
        }

        if (await shouldConsiderDataSourceOffline.ConsiderOffline(dataSource, cancellationToken).ConfigureAwait(false))
        {
            logger.Debug("Skipping migrating source data for Pipeline {PipelineName:l} from data source {DataSource} because it is offline",
                         pipeline.Name.Display, dataSource.Name);
            return DataSourceMigrationSkipReason.DataSourceOffline;
        }

        // The && short-circuits, so BreachingDaysLimitExceeded is only asked when the
        // DayDataLimits switch is enabled. With the switch off, this check never skips.
        if (ModellerCoreSwitch.DayDataLimits.Enabled && allModelsLimitInfoManager.BreachingDaysLimitExceeded())
        {
            logger.Debug("Skipping migrating source data for Pipeline {PipelineName:l} from data source {DataSource} because warehouse storage limit has been exceeded",
                         pipeline.Name.Display, dataSource.Name);
            return DataSourceMigrationSkipReason.WarehouseStorageLimitExceeded;
        }

        // Every check passed.
        return null;
    }
}
