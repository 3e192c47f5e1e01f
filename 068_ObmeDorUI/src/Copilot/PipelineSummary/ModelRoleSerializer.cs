/*
 * Converts a model role resource to and from its copilot form, CModelRole. ToCopilotModelRole
 * copies the role state, permissions and warehouse options into plain arrays and nested objects.
 * ApplyCopilotModelRole writes an edited CModelRole back onto the same resource's state, with one
 * private Apply helper per section. Members are merged by id, while schema, dimension and table
 * filter permissions are passed on as complete lists, and pipeline ids are turned back into
 * references through the repository. Dimension filter members travel as one flat shape that the
 * two filter helpers convert to and from a cube member or a named set filter.
 */
using System;
using System.Linq;

using Autofac.AttributeExtensions;

using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Security;
using ObmeDor.CubeModel;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;
using ModuleName = ObmeDor.Core.Security.ModuleName;

namespace ObmeDor.UI.Copilot.PipelineSummary;

[SingleInstance]
public class ModelRoleSerializer()
{
    /// <summary>
    /// Builds a detached snapshot: name and description take only the default culture value, ids
    /// are unwrapped to raw values, and every collection becomes an array.
    /// </summary>
    public CModelRole ToCopilotModelRole(ModelRoleResource roleResource)
    {
        var modelRoleState = roleResource.Data;
        var permissions = modelRoleState.Permissions;
        var warehouseOptions = modelRoleState.WarehouseOptions;

        return new CModelRole
        {
            ResourceId = roleResource.Id,
            RoleId = modelRoleState.Id,
            Name = roleResource.Name.DefaultCultureValue,
            Description = roleResource.Description.DefaultCultureValue,
            IsEnabled = modelRoleState.IsEnabled,
            AllMemberAccess = modelRoleState.AllMemberAccess,
            Members = modelRoleState.Members.Select(m => new CModelRoleMember
            {
                Id = new RoleMemberId(m.Id),
                Name = m.Name,
                FriendlyName = m.FriendlyName,
                MemberType = m.MemberType,
                Provider = m.Provider,
            }).ToArray(),
            Permissions = new CModelRolePermissions
            {
                Schema = new CModelRoleSchemaPermissions
                {
                    AllAccess = permissions.SchemaPermissions.AllAccess,
                    Modules = permissions.SchemaPermissions.Modules.Select(m => m.Value).ToArray(),
                    Pipelines = permissions.SchemaPermissions.Pipelines.Select(p => new CModelRoleSchemaPipeline
                    {
                        Id = new RoleSchemaPipelineId(p.Id),
                        PipelineId = p.Pipeline.Id.Value,
                    }).ToArray(),
                },
                DimensionSecurity = permissions.DimensionPermissions.Select(dim => new CModelRoleDimensionPermissions
                {
                    CubeDimensionId = dim.CubeDimensionId,
                    DimensionName = dim.FriendlyName,
                    FilterMeasures = dim.FilterMeasures,
                    AttributeId = dim.Attribute?.AttributeId.Value,
                    AttributeName = dim.Attribute?.FriendlyName,
                    FilterMembers = dim.FilterMembers.Select(SerializeFilterMember).ToArray(),
                }).ToArray(),
                TableFilters = permissions.TableFilterExpressions.Select(t => new CTableFilterExpression
                {
                    TableName = t.TableName,
                    DaxFilterExpression = t.DaxFilterExpression,
                }).ToArray(),
            },
            WarehouseOptions = new CModelRoleWarehouseOptions
            {
                CreateAdUsers = warehouseOptions.CreateAdUsers,
                SqlUser = new CModelRoleSqlUser
                {
                    ShouldCreate = warehouseOptions.SqlUser.ShouldCreate,
                    ShouldUseRoleNameForUserName = warehouseOptions.SqlUser.ShouldUseRoleNameForUserName,
                    CustomUserName = warehouseOptions.SqlUser.CustomUserName,
                },
            },
        };
    }

    /// <summary>
    /// Applies the sections in a fixed order onto roleResource.Data; the update's role name is
    /// never read, so a rename through this path has no effect.
    /// </summary>
    public void ApplyCopilotModelRole(ModelRoleResource roleResource, CModelRole update, IRepository repository)
    {
        var roleState = roleResource.Data;

        // The description is only replaced when its default culture text differs, so an unchanged
        // update leaves the existing localizable string as it is.
        if (roleResource.Description.DefaultCultureValue != update.Description)
        {
            roleResource.Description = new LocalizableString(update.Description);
        }

        roleState.IsEnabled = update.IsEnabled;
        roleState.AllMemberAccess = update.AllMemberAccess;
        ApplyMembers(roleState, update.Members);
        ApplySchemaPermissions(roleState.Permissions.SchemaPermissions, update.Permissions.Schema, repository);
        ApplyDimensionSecurity(roleState.Permissions, update.Permissions.DimensionSecurity);
        ApplyTableFilters(roleState.Permissions, update.Permissions.TableFilters);
        ApplyWarehouseOptions(roleState.WarehouseOptions, update.WarehouseOptions);
    }

    /// <summary>
    /// Merges members by id: ids missing from the update are removed, members whose name, friendly
    /// name, type or provider changed are replaced, and new ids are added. For example, state {A,
    /// B} with update {B renamed, C} removes A, replaces B and adds C.
    /// </summary>
    private static void ApplyMembers(IModelRoleState state, CModelRoleMember[] update)
    {
        var updatedMemberIds = update.Select(m => m.Id.Value).ToHashSet();
        var roleMemberIds = state.Members.Select(m => m.Id).ToHashSet();
        // roleMemberIds is a separate set, so the lazy Except is not disturbed when RemoveMember
        // changes state.Members during the loop.
        var removedIds = roleMemberIds.Except(updatedMemberIds);

        foreach (var oldId in removedIds)
        {
            state.RemoveMember(oldId);
        }

        foreach (var member in update)
        {
            // roleMemberIds was taken before the removals, but removed ids never appear in the
            // update, so this only matches members still present.
            if (roleMemberIds.Contains(member.Id))
            {
                var existingMember = state.Members.First(m => m.Id == member.Id.Value);

                // Members with identical data are left alone, so resending the same role causes no
                // remove or add calls.
                if (existingMember.Name != member.Name ||
                    existingMember.FriendlyName != member.FriendlyName ||
                    existingMember.MemberType != member.MemberType ||
                    existingMember.Provider.Value != member.Provider)
                {
                    // No in-place edit is made: the old member is removed and a new
                    // ModelRoleMember with the same id and the update's values is added.
                    state.RemoveMember(member.Id);
                    state.AddMember(new ModelRoleMember(member.Id, member.Name, member.FriendlyName, member.MemberType, new ProviderId(member.Provider)));
                }
            }
            else
            {
                state.AddMember(new ModelRoleMember(member.Id, member.Name, member.FriendlyName, member.MemberType, new ProviderId(member.Provider)));
            }
        }
    }

    /// <summary>
    /// AllAccess, modules and pipelines all come from the update; each pipeline id causes one
    /// repository resolve through CreatePipelineReference.
    /// </summary>
    private static void ApplySchemaPermissions(IModelRoleSchemaPermissionsState schema, CModelRoleSchemaPermissions update, IRepository repository)
    {
        schema.AllAccess = update.AllAccess;
        schema.InitModules(update.Modules.Select(m => new ModuleName(m)));
        schema.InitPipelines(update.Pipelines.Select(p => new ModelRoleSchemaPipelineState(p.Id, CreatePipelineReference(new DomainObjectId(p.PipelineId), repository))));
    }

    /// <summary>
    /// Rebuilds every dimension permission from the update and hands the whole sequence to
    /// InitDimensionPermissions.
    /// </summary>
    private static void ApplyDimensionSecurity(IModelRoleModelPermissionsState permissions, CModelRoleDimensionPermissions[] update)
    {
        permissions.InitDimensionPermissions(update.Select(dim =>
        {
            var cubeDimensionId = new CubeDimensionId(dim.CubeDimensionId);
            // Attribute info exists only when an attribute id is given; a missing attribute name
            // then becomes an empty string.
            var attributeInfo = dim.AttributeId != null ? new ModelRoleDimensionPermissionAttributeInfo(new AttributeId(dim.AttributeId), dim.AttributeName ?? string.Empty) : null;
            var filters = dim.FilterMembers.Select(DeserializeFilterMember).ToArray();

            return new ModelRoleDimensionPermissions(cubeDimensionId, attributeInfo, dim.DimensionName, dim.FilterMeasures, filters);
        }));
    }

    /// <summary>
    /// Table filters are recreated from table name and DAX expression pairs only.
    /// </summary>
    private static void ApplyTableFilters(IModelRoleModelPermissionsState permissions, CTableFilterExpression[] update)
    {
        permissions.InitTableFilterExpressions(update.Select(e => new TableFilterExpression(e.TableName, e.DaxFilterExpression)));
    }

    /// <summary>
    /// Copies warehouse options field by field onto the existing options and SQL user objects
    /// rather than replacing them.
    /// </summary>
    private static void ApplyWarehouseOptions(IModelRoleWarehouseOptionsState warehouseOptions, CModelRoleWarehouseOptions update)
    {
        warehouseOptions.CreateAdUsers = update.CreateAdUsers;
        warehouseOptions.SqlUser.ShouldCreate = update.SqlUser.ShouldCreate;
        warehouseOptions.SqlUser.ShouldUseRoleNameForUserName = update.SqlUser.ShouldUseRoleNameForUserName;
        warehouseOptions.SqlUser.CustomUserName = update.SqlUser.CustomUserName;
    }

    /// <summary>
    /// Builds the reference from the given id plus the resolved resource's Id (Guid.Empty when
    /// null) and its name (empty when null).
    /// </summary>
    private static IPipelineReferenceState CreatePipelineReference(DomainObjectId domainObjectId, IRepository repository)
    {
        var resource = repository.Resolve<PipelineResource>(domainObjectId);
        var id = resource.Id ?? Guid.Empty;
        var name = resource.Name ?? string.Empty;
        return new PipelineReferenceState(domainObjectId, id, name);
    }

    /// <summary>
    /// Flattens either filter kind into one shape: the cube member branch fills UniqueName, the
    /// named set branch fills NamedSetFolderPath and NamedSetReferenceId, and the other kind's
    /// fields stay unset.
    /// </summary>
    private static CModelRoleDimensionFilterMember SerializeFilterMember(IModelRoleDimensionPermissionFilter filter)
    {
        return filter.Match(
            cubeMember => new CModelRoleDimensionFilterMember
            {
                Id = cubeMember.Id,
                DimensionName = cubeMember.DimensionName,
                HierarchyName = cubeMember.HierarchyName,
                FriendlyName = cubeMember.FriendlyName,
                UniqueName = cubeMember.UniqueName,
            },
            namedSet => new CModelRoleDimensionFilterMember
            {
                Id = namedSet.Id,
                DimensionName = namedSet.DimensionName,
                HierarchyName = namedSet.HierarchyName,
                FriendlyName = namedSet.FriendlyName,
                NamedSetFolderPath = namedSet.NamedSetFolderPath,
                NamedSetReferenceId = namedSet.NamedSetReference.Id,
            });
    }

    /// <summary>
    /// Reverses SerializeFilterMember, picking the filter kind from IsNamedSetFilter on the flat
    /// form.
    /// </summary>
    private static IModelRoleDimensionPermissionFilter DeserializeFilterMember(CModelRoleDimensionFilterMember filter)
    {
        if (filter.IsNamedSetFilter())
        {
            // A named set filter needs NamedSetReferenceId to have a value; a missing folder path
            // becomes an empty string.
            return new ModelRoleDimensionPermissionNamedSetFilter(filter.Id, filter.DimensionName, filter.HierarchyName, filter.FriendlyName, filter.NamedSetFolderPath ?? string.Empty, new NamedSetReference(new ResourceReference<Pelvazo.Query.QueryParts.PelvazoNamedSet>(filter.NamedSetReferenceId!.Value)));
        }

        // Anything not seen as a named set becomes a cube member filter, with a missing unique
        // name turned into an empty string.
        return new ModelRoleDimensionPermissionCubeMemberFilter(filter.Id, filter.DimensionName, filter.HierarchyName, filter.UniqueName ?? string.Empty, filter.FriendlyName);
    }
}
