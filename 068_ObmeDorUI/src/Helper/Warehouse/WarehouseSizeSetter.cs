/*
 * Fills the warehouse-size and data-limit parts of a MachineInformation record from the published
 * models of every organization. Set gathers the models once, or uses none when no database
 * configuration exists, and passes that same array to three size totals and to the per-model limit
 * lookup. Each total sums kilobyte sizes, converts them to megabytes and is clamped to int by
 * OverflowSafeExecute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Security;
using GarmeFen.Licensing;
using ObmeDor.UI.DataLimits;
using ObmeDor.UI.Resources;
using Pelvazo.Utilities;
using Pelvazo.Primitives;
using GalveDor.Core.Licensing;

namespace ObmeDor.UI.Helper.Warehouse;

[SingleInstance(As = new[] { typeof(IMachineInformationPartSetter) })]
public class WarehouseSizeSetter : IMachineInformationPartSetter
{
    private readonly IPersistenceManager _persistenceManager;
    private readonly IDatabaseConfigurationStore _databaseConfigurationStore;
    private readonly IModelDataLimitInfoProvider _modelDataLimitInfoProvider;

    public WarehouseSizeSetter(
        IPersistenceManager persistenceManager, 
        IDatabaseConfigurationStore databaseConfigurationStore,
        IModelDataLimitInfoProvider modelDataLimitInfoProvider)
    {
        _persistenceManager = persistenceManager;
        _databaseConfigurationStore = databaseConfigurationStore;
        _modelDataLimitInfoProvider = modelDataLimitInfoProvider;
    }

    public void Set(MachineInformation machineInformation)
    {
        //If we have no database configured then we will have no published models so this should be sufficient.
        var publishedModels = _databaseConfigurationStore.DatabaseConfiguration == null
            ? Array.Empty<PublishedModelResource>()
            : _persistenceManager.AllOrganizations.SelectMany(AllPublishedModelResourcesForOrg).ToArray();

        machineInformation.WarehouseSizeMB = OverflowSafeExecute(m => GetTotalSizeMB(m).Value, publishedModels);
        machineInformation.StagingTablesSizeMB = OverflowSafeExecute(m => GetStagingTablesTotalSizeMB(m).Value, publishedModels);
        machineInformation.MaterializedWarehouseTablesSizeMB = OverflowSafeExecute(m => GetMaterialisedWarehouseTablesTotalSizeMB(m).Value, publishedModels);
        // Limit info is built as one entry per published model, in the same order as the array.
        // With no database configuration the array is empty.
        machineInformation.ModelDataLimitInfo = publishedModels.Select(GetModelDataLimitInfo).ToArray();
    }

    private ModelDataLimitInformation GetModelDataLimitInfo(PublishedModelResource model)
    {
        // Every field comes from the provider's result. The nullable megabyte values stay null
        // when the provider has none.
        var info = _modelDataLimitInfoProvider.GetPersistedUsageSafe(model);
        return new ModelDataLimitInformation
        {
            ModelName = info.Name,
            DatabaseName = info.DatabaseName,
            ConsumedMb = info.ConsumedMb?.Value,
            CurrentLimitMb = info.CurrentLimitMb?.Value,
            RequestedLimitMb = info.RequestedLimitMb?.Value,
            CanRequestLimitChange = info.CanRequestLimitChange,
        };
    }

    private IEnumerable<PublishedModelResource> AllPublishedModelResourcesForOrg(Organization o)
    {
        // The search is restricted by the published-model type filter, and OfType drops any result
        // that is not a PublishedModelResource.
        return _persistenceManager.SearchAllResources(o.Id, PersistenceLogLevel.Debug, new CachedResourceTypeFilter<PublishedModelResource>()).OfType<PublishedModelResource>();
    }

    // Takes the size calculation as a delegate, so all three totals share one clamping and
    // overflow path.
    private static int OverflowSafeExecute(Func<IEnumerable<PublishedModelResource>, long> method, IEnumerable<PublishedModelResource> publishedModels)
    {
        try
        {
            // Example: a total of 3,000,000,000 exceeds int.MaxValue (2,147,483,647), so Math.Min
            // yields int.MaxValue and the cast cannot wrap to a negative number.
            return (int) Math.Min(int.MaxValue, method(publishedModels));
        }
        catch (OverflowException)
        {
            // Reached when the long sum itself overflows, so an overflowing total is reported as
            // int.MaxValue rather than failing Set.
            return int.MaxValue;
        }
    }

    private static SizeInMegabytes GetTotalSizeMB(IEnumerable<PublishedModelResource> publishedModels)
    {
        // For each model a present LastKnownSize is used. Otherwise Reserved is used when
        // CountByAllocatedSpace is true, and Used when it is false. Example: no LastKnownSize,
        // Reserved 500, Used 300 and the flag true gives 500 KB for that model.
        return new SizeInKilobytes(publishedModels.Sum(r => r.WarehouseInfo.Safe(i => i.LastKnownSize ?? (i.CountByAllocatedSpace ? i.Reserved : i.Used)))).ToSizeInMegabytes();
    }

    private static SizeInMegabytes GetStagingTablesTotalSizeMB(IEnumerable<PublishedModelResource> publishedModels)
    {
        // A model without WarehouseInfo, or without a recorded staging size, counts as 0 KB and
        // adds nothing to the total.
        return new SizeInKilobytes(publishedModels.Sum(r => r.WarehouseInfo?.LastKnownStagingTablesSize ?? 0)).ToSizeInMegabytes();
    }

    private static SizeInMegabytes GetMaterialisedWarehouseTablesTotalSizeMB(IEnumerable<PublishedModelResource> publishedModels)
    {
        // Uses the same zero fallback as the staging total, applied to the materialized pipelines
        // size.
        return new SizeInKilobytes(publishedModels.Sum(r => r.WarehouseInfo?.LastKnownMaterializedWarehousePipelinesSize ?? 0)).ToSizeInMegabytes();
    }
}
