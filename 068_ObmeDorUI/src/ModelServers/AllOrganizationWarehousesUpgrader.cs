/*
 * Upgrades the warehouses of every organization that the persistence manager returns, one after
 * another, by passing each to the per-organization upgrader and blocking until it finishes.
 * Upgrade goes ahead only when the licence allows editing resources and the cloud setting is off;
 * otherwise it returns without logging or changing anything. The class is registered as a single
 * instance, and Description supplies the localized text for this step.
 */
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.ModelServers;

[SingleInstance(As = new[] { typeof(IExternalResourcesUpgrader) })]
public class AllOrganizationWarehousesUpgrader : IExternalResourcesUpgrader
{
    private readonly ILicensedFeaturesProvider _licensedFeaturesProvider;
    private readonly IOrganizationWarehousesUpgrader _organizationWarehousesUpgrader;
    private readonly IPersistenceManager _persistenceManager;
    private readonly IIsInCloudSetting _isInCloud;
    private readonly ILogger _logger;

    public AllOrganizationWarehousesUpgrader(ILicensedFeaturesProvider licensedFeaturesProvider, IOrganizationWarehousesUpgrader organizationWarehousesUpgrader, 
        IPersistenceManager persistenceManager, IIsInCloudSetting isInCloud, ILogger logger)
    {
        _licensedFeaturesProvider = licensedFeaturesProvider;
        _organizationWarehousesUpgrader = organizationWarehousesUpgrader;
        _persistenceManager = persistenceManager;
        _isInCloud = isInCloud;
        _logger = logger;
    }

    public void Upgrade()
    {
        if (!_licensedFeaturesProvider.IsLicensed(ResourceDesignPermissionAction.EditResources))
        {
            return;
        }

        if (_isInCloud.Value)
        {
            return;
        }

        UpgradeWarehouses();
    }

    private void UpgradeWarehouses()
    {
        _logger.Information("Upgrading warehouses");
        foreach (var organization in _persistenceManager.AllOrganizations)
        {
            // GetResult rethrows the upgrader's own exception, not an AggregateException, so a
            // failure in one organization stops the loop and the remaining organizations are not
            // upgraded.
            _organizationWarehousesUpgrader.Upgrade(organization).ConfigureAwait(false).GetAwaiter().GetResult();
        }
    }

    public string Description => HelpersText.UpgradingWarehouses;
}
