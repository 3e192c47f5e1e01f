using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Licensing.LicenseProvider;
using ObmeDor.UI.Controllers;
using ObmeDor.UI.DataLimits.ProcessingTimeLimits;
using ObmeDor.UI.Resources;
using Pelvazo.Collections;
using Pelvazo.Utilities;
using IAllModelsLimitInfoManager = GarmeFen.Core.Licensing.IAllModelsLimitInfoManager;

namespace ObmeDor.UI.DataLimits;

/// <summary>
/// The per-model side of the data limits that the storage limit enforcer totals (written from its interface and
/// callers; no implementation was in the tree). Consumption counts each published model's last known size, else
/// its reserved or used space, as the model's data limit info and the machine information count it. The view model
/// and the limit update are the data-limits page's (DataLimitsController builds the same).
/// </summary>
[SingleInstance(As = new[] { typeof(IAllModelsDataLimitManager) })]
public class AllModelsDataLimitManager : IAllModelsDataLimitManager
{
    private readonly IAllPublishedModelResourceProvider allPublishedModelResourceProvider;
    private readonly IModelDataLimitInfoProvider modelDataLimitInfoProvider;
    private readonly ILicenseStore licenseStore;
    // Lazy: only the view model reads processing times, so the storage totals don't wait on the task repository.
    private readonly Lazy<ProcessingTimeLimits.IModelProcessingTimeProvider> processingTimeProvider;
    private readonly IPersistedSystemResourceRepository resourceRepository;
    // Lazy: the enforcer totals through this manager, and the view model reads the enforcer's breaching days.
    private readonly Lazy<IAllModelsLimitInfoManager> allModelsLimitInfoManager;

    public AllModelsDataLimitManager(
        IAllPublishedModelResourceProvider allPublishedModelResourceProvider,
        IModelDataLimitInfoProvider modelDataLimitInfoProvider,
        ILicenseStore licenseStore,
        Lazy<ProcessingTimeLimits.IModelProcessingTimeProvider> processingTimeProvider,
        IPersistedSystemResourceRepository resourceRepository,
        Lazy<IAllModelsLimitInfoManager> allModelsLimitInfoManager)
    {
        this.allPublishedModelResourceProvider = allPublishedModelResourceProvider;
        this.modelDataLimitInfoProvider = modelDataLimitInfoProvider;
        this.licenseStore = licenseStore;
        this.processingTimeProvider = processingTimeProvider;
        this.resourceRepository = resourceRepository;
        this.allModelsLimitInfoManager = allModelsLimitInfoManager;
    }

    public TimeSpan TotalProcessingTimeConsumed() =>
        processingTimeProvider.Value
            .ModelProcessingTimeDetails(allPublishedModelResourceProvider.Get().Select(m => m.SourceId).ToHashSet())
            .Sum(details => details.TotalProcessingTime);

    public DataLimitsViewModel GetViewModel()
    {
        var license = licenseStore.GetLicense();
        var allPublishedModels = allPublishedModelResourceProvider.Get().ToArray();
        var sourceIds = new HashSet<Guid>(allPublishedModels.Select(m => m.SourceId));
        var modelProcessingTimes = processingTimeProvider.Value
            .ModelProcessingTimeDetails(sourceIds)
            .ToDictionary(times => times.ModelId);
        var processingDurationLimit = ModelProcessingLimitHelper.LicensedProcessingDurationLimit(license);
        var modelLimits = allPublishedModels.Select(publishedModel => ToModelLimitModel(publishedModel, modelProcessingTimes.Get(publishedModel.SourceId))).NotNull().ToArray();

        return new DataLimitsViewModel(
            (double?)license.WarehouseSizeMb,
            modelLimits,
            allModelsLimitInfoManager.Value.BreachingDaysLimit - allModelsLimitInfoManager.Value.BreachingDaysCount,
            processingDurationLimit.HasValue ? Math.Truncate(processingDurationLimit.Value.TotalMilliseconds) : null,
            ModelProcessingLimitHelper.ModelProcessRecoveryDate(license, modelProcessingTimes.Values.ToArray())
        );
    }

    /// <summary>
    /// Entries with no matching published model, no warehouse info or an unchanged limit are skipped. A change amends
    /// the published model (the controller's ResourceRevision.Latest is another version's name).
    /// </summary>
    public void UpdateLimit(IEnumerable<ModelLimitUpdateModel> models)
    {
        var publishedModels = allPublishedModelResourceProvider.Get().ToArray();

        models.ForEach(model =>
        {
            var publishedModel = publishedModels.FirstOrDefault(m => m.ParentId == model.ModelResourceId);

            if (publishedModel?.WarehouseInfo == null || publishedModel.WarehouseInfo!.RequestedLimitMb == model.RequestedLimitMb)
            {
                return;
            }

            publishedModel.WarehouseInfo.RequestedLimitMb = model.RequestedLimitMb;
            resourceRepository.SystemSave(publishedModel, ResourceRevision.Amend);
        });
    }

    /// <summary>
    /// A total too large for a long reads as long.MaxValue kilobytes, over any licence, instead of failing.
    /// </summary>
    public SizeInKilobytes TotalConsumedKbSafe() =>
        new SizeInKilobytes(OverflowSafeExecute(() => allPublishedModelResourceProvider.Get().Sum(ConsumedKb)));

    /// <summary>
    /// The total of every other published model, so a processing model's new size can take the place of its stored
    /// one; the model is its domain id (the warehouse's owner id).
    /// </summary>
    public SizeInMegabytes TotalConsumedMbExceptModel(Guid modelId) =>
        new SizeInKilobytes(OverflowSafeExecute(() => allPublishedModelResourceProvider.Get()
            .Where(model => (Guid)model.Data.Id != modelId)
            .Sum(ConsumedKb))).ToSizeInMegabytes();

    private ModelLimitModel ToModelLimitModel(PublishedModelResource model, ModelProcessingTimeDetails? modelProcessingTimeDetails)
    {
        var modelDataLimitInfo = modelDataLimitInfoProvider.CalculateUsageSafe(model);

        return new ModelLimitModel(
            modelDataLimitInfo.ModelResourceId,
            modelDataLimitInfo.Name,
            modelDataLimitInfo.FolderPath,
            modelDataLimitInfo.ConsumedMb?.Value,
            modelDataLimitInfo.ReclaimableMb?.Value,
            modelDataLimitInfo.CurrentLimitMb?.Value,
            modelDataLimitInfo.RequestedLimitMb?.Value,
            modelDataLimitInfo.CanRequestLimitChange,
            (long)(modelProcessingTimeDetails?.TotalProcessingTime ?? TimeSpan.Zero).TotalMilliseconds
        );
    }

    private static long ConsumedKb(PublishedModelResource model) =>
        model.WarehouseInfo.Safe(info => info.LastKnownSize ?? (info.CountByAllocatedSpace ? info.Reserved : info.Used));

    private static long OverflowSafeExecute(Func<long> getResult)
    {
        try
        {
            return getResult();
        }
        catch (OverflowException)
        {
            return long.MaxValue;
        }
    }
}
