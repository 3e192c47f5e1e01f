using System;
using GarmeFen.Core.Resources.Serialization.Attributes;
using ObmeDor.Core.DomainModel;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Copilot.PipelineSummary;

// A model role as handed to and taken back from the assistant (ModelRoleSerializer builds and applies it; members as
// it uses them). Ids of objects the role holds are typed, so the model patcher renumbers ids the assistant invents.

/// <summary>Id of a member of a model role.</summary>
public class RoleMemberId : TypedGuid
{
    public RoleMemberId(Guid value) : base(value) { }
}

/// <summary>Id of a pipeline entry in a model role's schema permissions.</summary>
public class RoleSchemaPipelineId : TypedGuid
{
    public RoleSchemaPipelineId(Guid value) : base(value) { }
}

public record CModelRoleSummary
{
    public Guid ResourceId { get; init; }
    public string Name { get; init; } = string.Empty;
    public string? Description { get; init; }
}

public record CModelRole
{
    public Guid ResourceId { get; init; }
    [ObjectId] public DomainObjectId RoleId { get; init; } = DomainObjectId.Empty;
    public string Name { get; init; } = string.Empty;
    public string? Description { get; init; }
    public bool IsEnabled { get; init; }
    public bool AllMemberAccess { get; init; }
    public CModelRoleMember[] Members { get; init; } = [];
    public CModelRolePermissions Permissions { get; init; } = new();
    public CModelRoleWarehouseOptions WarehouseOptions { get; init; } = new();
}

public record CModelRoleMember
{
    [ObjectId] public RoleMemberId Id { get; init; } = new(Guid.Empty);
    public string Name { get; init; } = string.Empty;
    public string FriendlyName { get; init; } = string.Empty;
    public string MemberType { get; init; } = string.Empty;
    public string Provider { get; init; } = string.Empty;
}

public record CModelRolePermissions
{
    public CModelRoleSchemaPermissions Schema { get; init; } = new();
    public CModelRoleDimensionPermissions[] DimensionSecurity { get; init; } = [];
    public CTableFilterExpression[] TableFilters { get; init; } = [];
}

public record CModelRoleSchemaPermissions
{
    public bool AllAccess { get; init; }
    public string[] Modules { get; init; } = [];
    public CModelRoleSchemaPipeline[] Pipelines { get; init; } = [];
}

public record CModelRoleSchemaPipeline
{
    [ObjectId] public RoleSchemaPipelineId Id { get; init; } = new(Guid.Empty);
    public Guid PipelineId { get; init; }
}

public record CModelRoleDimensionPermissions
{
    public string CubeDimensionId { get; init; } = string.Empty;
    public string DimensionName { get; init; } = string.Empty;
    public bool FilterMeasures { get; init; }
    public string? AttributeId { get; init; }
    public string? AttributeName { get; init; }
    public CModelRoleDimensionFilterMember[] FilterMembers { get; init; } = [];
}

/// <summary>
/// A dimension filter of either kind in one flat record: a cube member fills UniqueName, a named set its folder path
/// and reference id.
/// </summary>
public record CModelRoleDimensionFilterMember
{
    public Guid Id { get; init; }
    public string DimensionName { get; init; } = string.Empty;
    public string HierarchyName { get; init; } = string.Empty;
    public string FriendlyName { get; init; } = string.Empty;
    public string? UniqueName { get; init; }
    public string? NamedSetFolderPath { get; init; }
    public Guid? NamedSetReferenceId { get; init; }

    public bool IsNamedSetFilter() => NamedSetReferenceId != null;
}

public record CTableFilterExpression
{
    public string TableName { get; init; } = string.Empty;
    public string DaxFilterExpression { get; init; } = string.Empty;
}

public record CModelRoleWarehouseOptions
{
    public bool CreateAdUsers { get; init; }
    public CModelRoleSqlUser SqlUser { get; init; } = new();
}

public record CModelRoleSqlUser
{
    public bool ShouldCreate { get; init; }
    public bool ShouldUseRoleNameForUserName { get; init; }
    public string? CustomUserName { get; init; }
}
