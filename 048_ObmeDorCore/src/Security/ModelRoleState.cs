using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Security;

/// <summary>
/// The stored state of a model role (no file held an implementation of <see cref="IModelRoleState"/>; written
/// from the interface and its callers: 068's ModelRoleConverter passes every part by position, ModelRoleCreator
/// makes an empty enabled role with a new id).
/// </summary>
public class ModelRoleState : IModelRoleState
{
    private readonly List<ModelRoleMember> members;

    public ModelRoleState()
        : this(DomainObjectId.New(), false, [], null, null, true, null,
            new ModelRoleModelPermissionsState(new ModelRoleSchemaPermissionsState(false, [], []), [], []),
            true, ModelRoleWarehouseOptionsState.Default)
    {
    }

    public ModelRoleState(
        DomainObjectId id,
        bool allMemberAccess,
        IEnumerable<ModelRoleMember> members,
        ResolvedModelRoleMembers? resolvedMembers,
        DateTime? lastUpdatedTime,
        bool changedSinceLastUpdate,
        ProviderId lastUsedProvider,
        IModelRoleModelPermissionsState permissions,
        bool isEnabled,
        IModelRoleWarehouseOptionsState warehouseOptions)
    {
        Id = id;
        AllMemberAccess = allMemberAccess;
        this.members = members.ToList();
        ResolvedMembers = resolvedMembers;
        LastUpdatedTime = lastUpdatedTime;
        ChangedSinceLastUpdate = changedSinceLastUpdate;
        LastUsedProvider = lastUsedProvider;
        Permissions = permissions;
        IsEnabled = isEnabled;
        WarehouseOptions = warehouseOptions;
    }

    public DomainObjectId Id { get; private set; }

    public bool IsEnabled { get; set; }

    public bool AllMemberAccess { get; set; }

    public IReadOnlyList<ModelRoleMember> Members => members;

    /// <summary>A member added or removed leaves the resolved members out of date.</summary>
    public void AddMember(ModelRoleMember modelRoleMember)
    {
        members.Add(modelRoleMember);
        ChangedSinceLastUpdate = true;
    }

    public void RemoveMember(Guid memberId)
    {
        if (members.RemoveAll(m => m.Id == memberId) > 0)
        {
            ChangedSinceLastUpdate = true;
        }
    }

    public ResolvedModelRoleMembers? ResolvedMembers { get; private set; }

    public DateTime? LastUpdatedTime { get; private set; }

    public bool ChangedSinceLastUpdate { get; private set; }

    public ProviderId LastUsedProvider { get; private set; }

    /// <summary>
    /// Records a resolution of the members: the time of it, and the provider of the members it resolved
    /// (the last one; the previous provider stays when nothing was resolved).
    /// </summary>
    public void UpdateResolvedMembers(ResolvedModelRoleMembers resolvedMembers)
    {
        ResolvedMembers = resolvedMembers;
        LastUpdatedTime = DateTime.UtcNow;
        ChangedSinceLastUpdate = false;
        LastUsedProvider = resolvedMembers.ResolvedMembers.LastOrDefault()?.Member.Provider ?? LastUsedProvider;
    }

    /// <summary>Drops the resolved users (sensitive); the role then needs resolving again.</summary>
    public void ClearResolvedMembers()
    {
        ResolvedMembers = null;
        ChangedSinceLastUpdate = true;
    }

    public void RegenerateId() => Id = DomainObjectId.New();

    public IModelRoleWarehouseOptionsState WarehouseOptions { get; }

    public IModelRoleModelPermissionsState Permissions { get; }
}
