/*
 * Builds a WarehouseStorageLimitEnforcer over a real AllModelsDataLimitManager and real limit
 * objects, with published models and the licensed size coming from mocks. It checks both the size
 * check for a processing model and the counting of breaches. The constructor turns on the
 * data-limit switch for every test, and Dispose clears it again. The licenseInfo field is the
 * object the license store mock returns, so a test can read what the enforcer wrote to it.
 */
using System;
using System.Linq;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing.LicenseProvider;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.DataLimits;
using ObmeDor.UI.Resources;
using ObmeDor.Warehouse.AzureSql;
using Pelvazo.FeatureSwitching;
using Pelvazo.Time;
using Xunit;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using IAllModelsLimitInfoManager = GarmeFen.Core.Licensing.IAllModelsLimitInfoManager;

public class WarehouseStorageLimitEnforcerTests : IDisposable
{
    /// <summary>
    /// One gigabyte expressed in kilobytes, the unit of storedKb and TotalConsumedKb.
    /// </summary>
    private const long Gb = 1024 * 1024;
    /// <summary>
    /// Static so that CreateEnforcer's model list and the calls under test name the same model.
    /// </summary>
    private static readonly Guid ProcessingModelId = Guid.NewGuid();

    private readonly LicenseInfo licenseInfo = new();

    public WarehouseStorageLimitEnforcerTests()
    {
        FeatureSwitchOverrides.SetOverrideProvider(Mock.Of<IFeatureSwitchOverrideProvider>(p => p.GetOverride(CoreSwitch.EnforceDataLimits.Key) == true));
        // A resource's constructor reads only its type's schema version.
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
    }

    public void Dispose() => FeatureSwitchOverrides.SetOverrideProvider(null);

    // 10 GB licensed; another model stores 6 GB, the processing model 5 GB. Its new size takes the place of
    // the stored one: 6 + 3 GB stays below the licence, 6 + 4 GB reaches it and the warehouse may not grow.
    [Fact]
    public void AProcessingModelIsRefusedWhenTheTotalReachesTheLicensedStorage()
    {
        // licensedMb is in megabytes, so 10 * 1024 is the 10 GB licence.
        var enforcer = CreateEnforcer(licensedMb: 10 * 1024, (Guid.NewGuid(), 6 * Gb), (ProcessingModelId, 5 * Gb));

        Assert.False(enforcer.StorageLimitExceededByProcessingModel(ProcessingModelId, new SizeInMegabytes(3 * 1024)));
        Assert.True(enforcer.StorageLimitExceededByProcessingModel(ProcessingModelId, new SizeInMegabytes(4 * 1024)));
    }

    // Over the licence, each processing run counts a breach, which the admin's storage totals read.
    [Fact]
    public void ARunOverTheLicensedStorageCountsABreach()
    {
        var enforcer = CreateEnforcer(licensedMb: 10 * 1024, (Guid.NewGuid(), 6 * Gb), (ProcessingModelId, 5 * Gb));

        // The counts read below come from this one call, which records the run as breaching and
        // sets BreachingSince on the shared licenseInfo.
        enforcer.UpdateBreachingProcessCount(Serilog.Core.Logger.None);
        IAllModelsLimitInfoManager totals = enforcer;

        Assert.True(enforcer.StorageLimitExceeded());
        // The stored sizes of both models add up: 6 + 5 = 11 GB, counted in kilobytes.
        Assert.Equal(11 * Gb, totals.TotalConsumedKb.Value);
        Assert.Equal(1, totals.BreachingProcessesCount);
        Assert.NotNull(licenseInfo.BreachingSince);
        Assert.False(totals.BreachingDaysExtensionPeriodUsed);
    }

    /// <summary>
    /// Each tuple becomes a published model whose state id is the given model id. Its WarehouseInfo
    /// has every size at zero except LastKnownSize, which carries storedKb.
    /// </summary>
    private WarehouseStorageLimitEnforcer CreateEnforcer(int licensedMb, params (Guid modelId, long storedKb)[] models)
    {
        var publishedModels = models.Select(m => new PublishedModelResource
        {
            Data = Mock.Of<ObmeDor.Core.DomainModel.IModelState>(s => s.Id == new DomainObjectId(m.modelId)),
            WarehouseInfo = new ModelWarehouseInfo(null, new SizeInKilobytes(0), new SizeInKilobytes(0), null,
                Array.Empty<PipelineWarehouseInfo>(), Array.Empty<CustomObjectWarehouseInfo>(), new WarehouseSpaceInfo(),
                new WarehouseSpaceInfo(), new WarehouseSpaceInfo(), new SizeInKilobytes(0), false) { LastKnownSize = m.storedKb }
        }).ToArray();
        var licenseStore = new Mock<ILicenseStore>();
        // WarehouseSizeMb is the only licence value set on the wrapper.
        licenseStore.Setup(s => s.GetLicense()).Returns(Mock.Of<ILicenseWrapper>(l => l.WarehouseSizeMb == licensedMb));
        licenseStore.Setup(s => s.GetLicenseInfo()).Returns(licenseInfo);
        var settings = Mock.Of<ISystemSettingsStore>();

        // Only the published-model provider and the licence store are supplied; the manager's
        // other dependencies are null here.
        var manager = new AllModelsDataLimitManager(Mock.Of<IAllPublishedModelResourceProvider>(p => p.Get() == publishedModels),
            null, licenseStore.Object, null, null, null);
        // The clock is fixed, so any time the enforcer reads is the same on every run.
        return new WarehouseStorageLimitEnforcer(manager, licenseStore.Object, new BreachingProcessesLimit(settings),
            new BreachingDaysLimit(settings), new AzureSqlWarehouseSizeLimitBufferCalculator(),
            Mock.Of<IClock>(c => c.UtcNow == new DateTime(2026, 12, 14, 12, 0, 0, DateTimeKind.Utc)));
    }
}
