using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Threading;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Experimental;
using ObmeDor.Core.Warehouse;
using Pelvazo.Text;

namespace ObmeDor.Core.Security.Warehouse;

/// <summary>
/// Publishes a model role as a warehouse role named "PelvazoRole_" + the role's name (as the OData role is
/// "PelvazoRole_OData" and the AD users "PelvazoUser_..."), granted select on the reporting tables of the pipelines its
/// schema permissions cover, with the given users as its members; the role and its SQL user are recorded in the
/// published roles table, which DropRole reads to drop them again. Each call opens its own executor, as the role jobs do.
/// </summary>
[InstancePerDependency(As = new[] { typeof(IWarehouseModelRolesManager) })]
public class WarehouseModelRolesManager : IWarehouseModelRolesManager
{
    private const string RoleNamePrefix = "PelvazoRole_";

    private readonly IWarehouseConnectionProvider _warehouseConnectionProvider;
    private readonly IPublishedModelRolesRepositoryFactory _publishedRolesRepositoryFactory;
    private readonly IModelRoleSchemaPipelinesResolver _schemaPipelinesResolver;

    public WarehouseModelRolesManager(IWarehouseConnectionProvider warehouseConnectionProvider,
        IPublishedModelRolesRepositoryFactory publishedRolesRepositoryFactory,
        IModelRoleSchemaPipelinesResolver schemaPipelinesResolver)
    {
        _warehouseConnectionProvider = warehouseConnectionProvider;
        _publishedRolesRepositoryFactory = publishedRolesRepositoryFactory;
        _schemaPipelinesResolver = schemaPipelinesResolver;
    }

    public Result<Unit, IEnumerable<IUser>> PublishRole(IModelRole role, IEnumerable<IUser> users, CancellationToken cancellationToken)
    {
        using var executor = _warehouseConnectionProvider.CreateCommandExecutor();
        var publishedRolesRepository = _publishedRolesRepositoryFactory.Create(executor);
        var roleName = (RoleNamePrefix + role.Name).Truncate(128);

        // A role published before under another name (the model role was renamed) is dropped first.
        var previous = publishedRolesRepository.GetPublishedRole(role.Id, cancellationToken);
        if (previous != null && previous.RoleName != roleName)
            executor.DropRole(previous.RoleName, cancellationToken);

        var permissions = _schemaPipelinesResolver.PipelinesInSchema(role.Permissions.SchemaPermissions)
            .Where(p => (bool)p.ForReporting)
            .Select(p => (IRolePermission)new TableSelectPermission(p.WarehouseTableId))
            .ToList();
        executor.CreateOrUpdateRole(roleName, permissions, cancellationToken);
        executor.DropRoleMembers(roleName, cancellationToken);

        // A user that fails is reported and the others are still published.
        var roleUsers = users.ToList();
        var sqlUserName = roleUsers.OfType<SqlUser>().Select(u => u.UserName).FirstOrDefault();
        var failedUsers = new List<IUser>();
        foreach (var user in roleUsers)
        {
            try
            {
                executor.CreateOrUpdateUser(user, cancellationToken).Do(name => executor.AddRoleMember(roleName, name, cancellationToken));
            }
            catch (WarehouseException)
            {
                failedUsers.Add(user);
            }
        }

        // The role's former SQL user goes when the role no longer makes it.
        if (previous?.SqlUserName != null && previous.SqlUserName != sqlUserName)
            executor.DropUser(previous.SqlUserName, cancellationToken);

        publishedRolesRepository.SetPublishedRole(role.Id, roleName, sqlUserName);
        return failedUsers.Any()
            ? Result<Unit, IEnumerable<IUser>>.Error(failedUsers)
            : Result<Unit, IEnumerable<IUser>>.Ok(Unit.Default);
    }

    public void DropRole(Guid roleId, CancellationToken cancellationToken)
    {
        using var executor = _warehouseConnectionProvider.CreateCommandExecutor();
        var publishedRole = _publishedRolesRepositoryFactory.Create(executor).GetPublishedRole(roleId, cancellationToken);
        if (publishedRole == null)
            return;

        executor.DropRole(publishedRole.RoleName, cancellationToken);
        if (publishedRole.SqlUserName != null)
            executor.DropUser(publishedRole.SqlUserName, cancellationToken);
    }

    public void RestrictPublishedRoleAccess(PublishedRole role, CancellationToken cancellationToken)
    {
        using var executor = _warehouseConnectionProvider.CreateCommandExecutor();
        // A role recorded but no longer in the warehouse has nothing to restrict.
        if (executor.RoleExists(role.RoleName, cancellationToken))
            executor.ResetRolePermissionsAndMembers(role.RoleName, cancellationToken);
    }
}
