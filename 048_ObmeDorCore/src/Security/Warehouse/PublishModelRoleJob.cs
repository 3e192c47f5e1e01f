using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.Security.Warehouse;

/// <summary>
/// Publishes one model role to the warehouse with its users: the role's SQL user when the role's
/// warehouse options create one, and its resolved AD members when they create AD users. The users
/// the manager could not publish are kept in PublishRoleErrors.
/// </summary>
public class PublishModelRoleJob : Job, IPublishModelRoleJob
{
    private readonly IModelRole _role;
    private readonly IWarehouseModelRolesManager _warehouseModelRolesManager;

    public PublishModelRoleJob(IModelRole role, IWarehouseModelRolesManager warehouseModelRolesManager)
    {
        _role = role;
        _warehouseModelRolesManager = warehouseModelRolesManager;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    public WarehouseException Exception { get; private set; }

    public IReadOnlyList<IUser> PublishRoleErrors { get; private set; } = new IUser[0];

    public Maybe<IModelRole> Role => _role.Maybe();

    protected override bool IsInError => Exception != null;

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        try
        {
            _warehouseModelRolesManager.PublishRole(_role, Users(), cancellationToken)
                .Switch(_ => { }, failedUsers => PublishRoleErrors = failedUsers.ToList());
        }
        catch (WarehouseException ex)
        {
            logger.Warning(ex, "Failed to publish role {RoleName}", _role.Name);
            Exception = ex;
        }
    }

    private IEnumerable<IUser> Users()
    {
        var options = _role.WarehouseOptions;
        if (options.CreateSqlUser && options.SqlUser.UserName != null)
            yield return new SqlUser(options.SqlUser.UserName, options.SqlUser.Password);

        if (!options.CreateAdUsers || _role.ResolvedMembers == null)
            yield break;

        foreach (var resolved in _role.ResolvedMembers.ResolvedMembers.SelectMany(m => m.ResolutionResult).Select(r => r.Resolve()).Where(r => r.HasValue))
            yield return new WindowsUser(new SecurityIdentifier(resolved.Value.Sid), resolved.Value.UserName);
    }
}
