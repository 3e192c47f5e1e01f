using System;
using System.Collections.Generic;
using MeasureGroupId = ObmeDor.CubeModel.MeasureGroupId;

namespace ObmeDor.Core.Security;

/// <summary>
/// The security a model is deployed with: its enabled roles, each resolved to its users, modules
/// and permissions.
/// </summary>
public record ModelSecurity(IReadOnlyList<ResolvedModelRole> Roles);

/// <summary>
/// One enabled model role as deployed: who is in it (everyone, or the resolved users), which
/// modules it covers, and its cube dimension, measure group and table permissions (argument order
/// as the model security factory builds it).
/// </summary>
public record ResolvedModelRole(
    Guid Id,
    string Name,
    bool IncludesEveryone,
    IReadOnlyList<RoleUser> Members,
    IReadOnlyList<ModuleName> Modules,
    IReadOnlyList<ICubeDimensionPermission> CubeDimensionPermissions,
    IReadOnlyList<MeasureGroupId> MeasureGroupPermissions,
    IReadOnlyList<PelvazoTablePermission> TablePermissions);
