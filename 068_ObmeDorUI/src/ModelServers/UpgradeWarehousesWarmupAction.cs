/*
 * Upgrades one organization's warehouses as a warmup action, with a new instance created for each
 * dependency and the organization injected.
 */
using System;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Security;
using Pelvazo.Exceptions;

namespace ObmeDor.UI.ModelServers;

[InstancePerDependency(As = new[] { typeof(IOrganizationWarmupAction) })]
public class UpgradeWarehousesWarmupAction : IOrganizationWarmupAction
{
    private readonly IOrganizationWarehousesUpgrader _upgrader;
    private readonly Organization _organization;
    private readonly ILogger _logger;

    public UpgradeWarehousesWarmupAction(IOrganizationWarehousesUpgrader upgrader, Organization organization, ILogger logger)
    {
        _upgrader = upgrader;
        _organization = organization;
        _logger = logger;
    }

    public async Task Run()
    {
        // Exceptions for which AlwaysThrow returns true propagate unchanged. Any other failure is
        // logged as a warning with the organization's default-culture name and then swallowed, so
        // Run completes normally.
        try
        {
            await _upgrader.Upgrade(_organization);
        }
        catch (Exception ex) when (ex.AlwaysThrow())
        {
            throw;
        }
        catch (Exception ex)
        {
            _logger.Warning(ex, "Attempt to upgrade warehouses for {Organization} failed", _organization.Name.DefaultCultureValue);
        }
    }
}
