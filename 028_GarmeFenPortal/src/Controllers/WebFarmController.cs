/*
 * Reports and changes the web farm setup outside organization routes. Info joins the
 * configuration's enabled flag, master node, background task nodes and local machine name with
 * per-server status rows from the status repository. ApplyChanges first checks the current user's
 * site-settings permission. It then enables or disables the farm, clears active nodes when that
 * flag flips, and deletes stored server records that the request no longer lists.
 */
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers.WebFarm;
using GarmeFen.Portal.Models.WebFarm;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;
using Pelvazo.Web.Core.WebFarm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace GarmeFen.Portal.Controllers;

[PelvazoRoute(OrganizationRoute = false)]
[TypeScriptService]
public class WebFarmController : Controller
{
    private readonly IWebFarmHealthCheckService _healthCheckService;
    private readonly IWebFarmStatusRepository _statusRepository;
    private readonly IWebFarmConfiguration _webFarmConfiguration;
    private readonly ISecurityService _securityService;
    private readonly IUserProvider _currentUser;

    public WebFarmController(
        IWebFarmHealthCheckService healthCheckService, 
        IWebFarmStatusRepository statusRepository,
        IWebFarmConfiguration webFarmConfiguration, 
        ISecurityService securityService, 
        IUserProvider currentUser)
    {
        _healthCheckService = healthCheckService;
        _statusRepository = statusRepository;
        _webFarmConfiguration = webFarmConfiguration;
        _securityService = securityService;
        _currentUser = currentUser;
    }

    public JsonNetResult<WebFarmInfo> Info()
    {
        return JsonNetResult.CreateForTypeScript(new WebFarmInfo
        {
            Enabled = _webFarmConfiguration.IsWebFarmEnabled, 
            BackgroundTaskNodes = _webFarmConfiguration.BackgroundTaskServers, 
            MasterNode = _webFarmConfiguration.MasterNode, 
            ServerStatuses = ServerStatuses(),
            LocalNode = _webFarmConfiguration.CurrentMachineName
        });
    }

    /// <summary>
    /// Rows and their connections are sorted by machine name, so repeated calls list them in a
    /// stable order.
    /// </summary>
    private IEnumerable<ServerStatusViewModel> ServerStatuses()
    {
        return _statusRepository
            .Servers
            .OrderBy(s => s.MachineName)
            .Select(s => new ServerStatusViewModel
            {
                MachineName = s.MachineName,
                LastUpdated = s.LastUpdated,
                IsOffline = s.LastUpdated < DateTimeOffset.UtcNow - WebFarmHealthCheckService.ActiveThreshold, 
                Connections = s.Connections.OrderBy(c => c.MachineName).ToList()
            });
    }

    public void ApplyChanges(WebFarmSettings state)
    {
        // The permission check comes first, so no setting changes before it returns.
        _securityService.EnsureCanPerform(GlobalPermissionAction.ConfigureSiteSettings, _currentUser.User);

        // The flag is read before EnableWebFarm or DisableWebFarm runs, so the test below compares
        // the state before the request with the requested one.
        var wasEnabled = _webFarmConfiguration.IsWebFarmEnabled;
        if (state.Enabled)
        {
            _webFarmConfiguration.EnableWebFarm(state.MasterNode, state.BackgroundTaskNodes.EmptyIfNull());
        }
        else
        {
            _webFarmConfiguration.DisableWebFarm();
        }

        // Active nodes are cleared only when the request turns the web farm on or off.
        if (wasEnabled != state.Enabled)
        {
            _healthCheckService.ClearActiveNodes();
        }

        // A hash set collapses duplicate names and makes each lookup cheap. An empty Nodes list
        // removes every stored server.
        var nodesToKeep = state.Nodes.ToHashSet();

        // Every stored server whose machine name is absent from the request is passed to Remove,
        // whether or not the farm is enabled.
        _statusRepository
            .Servers
            .Select(s => s.MachineName)
            .Where(n => !nodesToKeep.Contains(n))
            .ForEach(_statusRepository.Remove);
    }
}
