/*
 * Lets tenant modelling admins view and change per-model warehouse data limits. Load and
 * SaveChanges both check the ModellingAdmin permission first, then build the same view model from
 * the stored license, the published model resources and their processing times. SaveChanges writes
 * changed requested limits onto the published models, runs the license updater, and only then
 * rebuilds the view model, so the response reflects the saved limits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Collections;
using ObmeDor.UI.DataLimits;
using ObmeDor.UI.DataLimits.ProcessingTimeLimits;
using IModelProcessingTimeProvider = ObmeDor.UI.DataLimits.ProcessingTimeLimits.IModelProcessingTimeProvider;
using IAllModelsLimitInfoManager = GarmeFen.Core.Licensing.IAllModelsLimitInfoManager;
using ObmeDor.UI.Resources;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Model;

namespace ObmeDor.UI.Controllers;

[TypeScriptService]
public class DataLimitsController : Controller
{
    private readonly ISecurityService securityService;
    private readonly IUserProvider user;
    private readonly ClientGuid clientGuid;
    private readonly ILicenseUpdater licenseUpdater;
    private readonly ILicenseStore licenseStore;
    private readonly IAllPublishedModelResourceProvider allPublishedModelResourceProvider;
    private readonly IModelDataLimitInfoProvider modelDataLimitInfoProvider;
    private readonly IAllModelsLimitInfoManager allModelsLimitInfoManager;
    private readonly IPersistedSystemResourceRepository resourceRepository;
    private readonly IModelProcessingTimeProvider processingTimeProvider;

    public DataLimitsController(
        ISecurityService securityService,
        IUserProvider user,
        ClientGuid clientGuid,
        ILicenseUpdater licenseUpdater,
        ILicenseStore licenseStore,
        IAllPublishedModelResourceProvider allPublishedModelResourceProvider,
        IModelDataLimitInfoProvider modelDataLimitInfoProvider,
        IAllModelsLimitInfoManager allModelsLimitInfoManager,
        IPersistedSystemResourceRepository resourceRepository,
        IModelProcessingTimeProvider processingTimeProvider)
    {
        this.securityService = securityService;
        this.user = user;
        this.clientGuid = clientGuid;
        this.licenseUpdater = licenseUpdater;
        this.licenseStore = licenseStore;
        this.allPublishedModelResourceProvider = allPublishedModelResourceProvider;
        this.modelDataLimitInfoProvider = modelDataLimitInfoProvider;
        this.allModelsLimitInfoManager = allModelsLimitInfoManager;
        this.resourceRepository = resourceRepository;
        this.processingTimeProvider = processingTimeProvider;
    }

    [Lock(LockType.Read)]
    public JsonNetResult<DataLimitsViewModel> Load()
    {
        // The permission is checked before any license or model data is read.
        securityService.EnsureCanPerform(TenantPermissionAction.ModellingAdmin, user.User);

        return JsonNetResult.Create(GetViewModel());
    }

    [Lock(LockType.Write)]
    public JsonNetResult<DataLimitsViewModel> SaveChanges([FromJsonNetBody] ModelLimitUpdateModel[] models)
    {
        securityService.EnsureCanPerform(TenantPermissionAction.ModellingAdmin, user.User);

        UpdateLimit(models);
        // Runs once per save, after all limit updates, even when no model changed.
        licenseUpdater.UpdateLicense(new NullRetryableOperationRunner(), clientGuid);

        return JsonNetResult.Create(GetViewModel());
    }

    private void UpdateLimit(IEnumerable<ModelLimitUpdateModel> models)
    {
        var publishedModels = allPublishedModelResourceProvider.Get().ToArray();

        models.ForEach(model =>
        {
            // Request entries are matched to published models by ParentId, and entries with no
            // match are skipped.
            var publishedModel = publishedModels.FirstOrDefault(m => m.ParentId == model.ModelResourceId);

            // Skips models without warehouse info and unchanged values, so only real changes are
            // saved; for example, a requested 500 against a stored 500 causes no write.
            if (publishedModel?.WarehouseInfo == null || publishedModel.WarehouseInfo!.RequestedLimitMb == model.RequestedLimitMb)
            {
                return;
            }

            publishedModel.WarehouseInfo.RequestedLimitMb = model.RequestedLimitMb;
            // Each changed model is persisted as soon as its value differs, giving one save per
            // changed model.
            resourceRepository.SystemSave(publishedModel, ResourceRevision.Amend);
        });
    }

    private DataLimitsViewModel GetViewModel()
    {
        var license = licenseStore.GetLicense();
        var allPublishedModels = allPublishedModelResourceProvider.Get().ToArray();
        // The set drops duplicate source ids before processing times are requested.
        var sourceIds = new HashSet<Guid>(allPublishedModels.Select(m => m.SourceId));
        var modelProcessingTimes = processingTimeProvider
            .ModelProcessingTimeDetails(sourceIds)
            .ToDictionary(times => times.ModelId);
        // Models are converted one by one, and NotNull drops any null results before the array is
        // built.
        var modelLimits = allPublishedModels.Select(publishedModel => ToModelLimitModel(publishedModel, modelProcessingTimes.Get(publishedModel.SourceId))).NotNull().ToArray();

        // DaysLeft is the breaching-days limit minus the days already counted, so a limit of 7 and
        // a count of 2 gives 5. The processing limit is null when the helper returns none;
        // otherwise it is truncated to whole milliseconds, so 1500.7 ms becomes 1500.
        return new DataLimitsViewModel(
            (double?)license.WarehouseSizeMb,
            modelLimits,
            allModelsLimitInfoManager.BreachingDaysLimit - allModelsLimitInfoManager.BreachingDaysCount,
            ModelProcessingLimitHelper.LicensedProcessingDurationLimit(license) is { } limit ? Math.Truncate(limit.TotalMilliseconds) : null,
            ModelProcessingLimitHelper.ModelProcessRecoveryDate(license, modelProcessingTimes.Values.ToArray())
        );
    }

    /// <inheritdoc cref="IModelDataLimitInfoProvider.CalculateUsageSafe" />
    private ModelLimitModel ToModelLimitModel(PublishedModelResource model, ModelProcessingTimeDetails? modelProcessingTimeDetails)
    {
        // Usage figures come from the provider's safe calculation, and null sizes pass through as
        // null values in the model.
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
}
