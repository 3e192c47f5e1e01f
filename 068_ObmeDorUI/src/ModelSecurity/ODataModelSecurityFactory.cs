/*
 * Builds OData model security from the enabled model roles, resolving all of them concurrently.
 * For each role, the reporting pipelines allowed by its schema permissions supply the table names.
 * Unless the role grants all-member access, its members are resolved to users through the security
 * provider named on each member.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.ModelSecurity;

public class ODataModelSecurityFactory : IODataModelSecurityFactory
{
    public ODataModelSecurityFactory(
        IModelSecurityProviders securityProviders,
        IModelRolesProvider modelRolesProvider,
        IModelRoleSchemaPipelinesResolver modelRoleSchemaPipelinesResolver)
    {
        this.securityProviders = securityProviders;
        this.modelRolesProvider = modelRolesProvider;
        schemaPipelinesResolver = modelRoleSchemaPipelinesResolver;
    }

    public async Task<IODataModelSecurity> CreateSecurity(CancellationToken cancellationToken)
    {
        // ToList starts every role's task before WhenAll awaits them, and the resulting array
        // keeps the order of the enabled roles.
        var roles = await Task.WhenAll(modelRolesProvider
            .ModelRoles()
            .Where(r => r.IsEnabled)
            .Select(modelRole => ResolveRole(modelRole, cancellationToken))
            .ToList())
            .ConfigureAwait(false);
        return new ODataModelSecurity(roles);
    }

    private async Task<IODataResolvedModelRole> ResolveRole(IModelRole modelRole, CancellationToken cancellationToken)
    {
        var permittedPipelines = schemaPipelinesResolver.PipelinesInSchema(modelRole.Permissions.SchemaPermissions);
        // Only pipelines flagged for reporting contribute a table, named by the Table part of the
        // pipeline's warehouse table id.
        var tableIds = permittedPipelines.Where(p => p.ForReporting).Select(p => new PipelineTableName(p.WarehouseTableId.Table)).ToList();

        var resolvedModelRoleMembers = await ResolveRoleUsers(modelRole, cancellationToken).ConfigureAwait(false);

        return new ODataResolvedModelRole(modelRole.Name, resolvedModelRoleMembers, tableIds);
    }

    private async Task<IODataResolvedModelRoleMembers> ResolveRoleUsers(IModelRole modelRole, CancellationToken cancellationToken)
    {
        // All-member roles skip provider lookups entirely.
        if (modelRole.AllMemberAccess)
        {
            return new ODataResolvedModelRoleAllMembers();
        }
        else
        {
            var asyncResults = await Task
                .WhenAll(modelRole.Members
                    .Select(modelRoleMember => ResolveMember(modelRoleMember, cancellationToken))).ConfigureAwait(false);
            // A user found through more than one member, such as a user who belongs to two listed
            // groups, appears once after conversion to UserId and Distinct.
            var resolvedMembers = asyncResults
                .SelectMany(users => users)
                .Select(UserId.FromRoleUser)
                .Distinct()
                .ToList();
            return new ODataResolvedModelRoleSpecificMembers(resolvedMembers);
        }
    }

    private async Task<IEnumerable<RoleUser>> ResolveMember(
        ModelRoleMember modelRoleMember,
        CancellationToken cancellationToken)
    {
        var provider = securityProviders.GetSecurityProvider(modelRoleMember.Provider);
        // An unknown provider yields an empty list instead of an error, and a provider result with
        // no value falls back to an empty list through Or.
        var resolutionResults = (
            provider != null
                ? await provider.ResolveUsers(modelRoleMember.Name, modelRoleMember.MemberType, cancellationToken)
                    .ConfigureAwait(false)
                : Maybe<IReadOnlyList<IMemberUserResolutionResult>>.Some(new IMemberUserResolutionResult[] { })
        ).Or(new List<IMemberUserResolutionResult>());
        // Results whose Resolve gives no value are dropped by Values; the rest become role users
        // built from their sid, user name and email.
        return resolutionResults.Select(r => r.Resolve()).Values().Select(r => new RoleUser(r.Sid, r.UserName, r.Email)).ToList();
    }

    private readonly IModelSecurityProviders securityProviders;
    private readonly IModelRolesProvider modelRolesProvider;
    private readonly IModelRoleSchemaPipelinesResolver schemaPipelinesResolver;
}
