/*
 * Builds data-limit snapshots for published models by combining figures stored on the model's
 * warehouse info with an optional live storage-limit query. GetPersistedUsageSafe reads sizes and
 * limits from that stored info, and CalculateUsageSafe replaces only its current limit: with the
 * stored value when the auto-resizing switch is on, otherwise with a live query. Each live lookup
 * opens a child container scope for the model and resolves a service from it. Failures in those
 * lookups are logged as warnings and become null or false instead of exceptions.
 */
using System;
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.DependencyInjection;
using Pelvazo.FeatureSwitching;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Modules;
using Pelvazo.Collections;
using Pelvazo.Utilities;

namespace ObmeDor.UI.DataLimits;

[SingleInstance(As = new[] { typeof(IModelDataLimitInfoProvider) })]
public class ModelDataLimitInfoProvider : IModelDataLimitInfoProvider
{
    private readonly IResourceOrganizationResolver resourceOrganizationResolver;
    private readonly IContainer globalContainer;
    private readonly ILogger logger;

    public ModelDataLimitInfoProvider(
        IResourceOrganizationResolver resourceOrganizationResolver,
        IContainer globalContainer,
        ILogger logger
    )
    {
        this.resourceOrganizationResolver = resourceOrganizationResolver;
        this.globalContainer = globalContainer;
        this.logger = logger;
    }

    public ModelDataLimitInfo CalculateUsageSafe(PublishedModelResource model)
    {
        // The with-expression copies the persisted record and changes only CurrentLimitMb, so with
        // auto-resizing enabled the result matches the persisted one.
        ModelDataLimitInfo result = GetPersistedUsageSafe(model) with
        {
            CurrentLimitMb = (CoreSwitch.AutoResizingAzureWarehouseDB.Enabled
                ? model.WarehouseInfo?.LastKnownLimitMb.SafeStruct(i => new SizeInMegabytes(i))
                : GetCurrentLimitMbSafe(model, CancellationToken.None))
        };

        return result;
    }

    public ModelDataLimitInfo GetPersistedUsageSafe(PublishedModelResource model)
    {
        var folderId = model.ParentId;

        var modelId = (Guid)model.Data.Id;
        var name = model.Parent.Name.Value;
        var folderPath = model.Parent.LocalizedFolderPath;
        var databaseName = model.Data.DatabaseName;

        var consumed = model.WarehouseInfo.Safe(GetConsumedSize);
        var reclaimable = model.WarehouseInfo.Safe(GetReclaimableSize);
        var currentLimitMb = model.WarehouseInfo?.LastKnownLimitMb.SafeStruct(i => new SizeInMegabytes(i));
        var requestedLimitMb = model.WarehouseInfo?.RequestedLimitMb.SafeStruct(i => new SizeInMegabytes(i));
        // Requests are only offered when auto-resizing is off; the && short-circuits, so no
        // container scope is built while the switch is on.
        var canRequestLimitChange = !CoreSwitch.AutoResizingAzureWarehouseDB.Enabled && GetCanRequestLimitChangeSafe(model);

        return new ModelDataLimitInfo(
            folderId,
            modelId,
            name,
            folderPath,
            databaseName,
            consumed,
            currentLimitMb,
            requestedLimitMb,
            reclaimable,
            canRequestLimitChange
        );
    }

    private static SizeInMegabytes GetConsumedSize(ModelWarehouseInfo info)
    {
        // LastKnownSize wins when present; otherwise allocated (Reserved) or used space is counted
        // depending on CountByAllocatedSpace, all in kilobytes before conversion to megabytes.
        return new SizeInKilobytes(OverflowSafeExecute(() => info.LastKnownSize ?? (info.CountByAllocatedSpace ? info.Reserved : info.Used))).ToSizeInMegabytes();
    }

    private static SizeInMegabytes? GetReclaimableSize(ModelWarehouseInfo info)
    {
        // Reclaimable space is reported only when counting by allocated space, since unused space
        // then inflates the consumed figure; otherwise null.
        return info.CountByAllocatedSpace ? new SizeInKilobytes(info.UnusedSpace).ToSizeInMegabytes() : null;
    }

    private bool GetCanRequestLimitChangeSafe(PublishedModelResource model)
    {
        try
        {
            // Without warehouse info there is nothing to resize, so this returns before any scope
            // is created.
            if (model.WarehouseInfo == null)
            {
                return false;
            }

            using var scope = globalContainer.BeginScope<IModelServerProvider>(builder => Registrations(builder, (ModelResource)model.Parent));
            // A model with no resolved server yields false.
            return scope.Value.ModelServer.Match(
                m => CanRequestLimitChange(m.Warehouse),
                () => false
            );
        }
        catch (Exception e)
        {
            // Any exception, including one thrown while building the scope, is turned into false
            // so the snapshot still gets built.
            logger.Warning(e, "Cannot check if request limit change is allowed for model {ModelName}", model.Parent.Name);
            return false;
        }
    }

    private SizeInMegabytes? GetCurrentLimitMbSafe(PublishedModelResource model, CancellationToken cancellationToken)
    {
        try
        {
            using var scope = globalContainer.BeginScope<IWarehouseCommandExecutor>(builder => Registrations(builder, (ModelResource)model.Parent));
            // CalculateUsageSafe passes CancellationToken.None, so this query cannot be cancelled
            // from that path.
            return scope.Value.GetStorageLimit(logger, cancellationToken).ToSizeInMegabytes();
        }
        catch (Exception e)
        {
            // Null here means the limit is unknown, not that there is no limit.
            logger.Warning(e, "Cannot get current limit for model {ModelName}", model.Parent.Name);
            return null;
        }
    }

    private static bool CanRequestLimitChange(IConfiguredWarehouseServer warehouse)
    {
        // Of the four server kinds, only provisioned Azure SQL allows a limit-change request.
        return warehouse.Match(
            sqlServerServer => false,
            provisionedAzureSql => true,
            provisionedMsSqlServer => false,
            byoAzureServer => false
        );
    }

    private void Registrations(ContainerBuilder builder, ModelResource model)
    {
        // The same instance is registered as both Resource and ModelResource, so either dependency
        // resolves to this model.
        builder.RegisterInstance(model).As<Resource>().As<ModelResource>();
        // The organization is resolved from the model's properties once, when the scope is
        // registered.
        builder.RegisterInstance(new SpecifiedOrganizationSource(resourceOrganizationResolver.Organization(model.Properties))).As<IOrganizationSource>();
        builder.RegisterModule<ModelModule>();
    }

    // Only OverflowException is caught; other exceptions from getResult reach the caller.
    private static long OverflowSafeExecute(Func<long> getResult)
    {
        try
        {
            return getResult();
        }
        catch (OverflowException)
        {
            // The size saturates at long.MaxValue kilobytes.
            return long.MaxValue;
        }
    }
}
