/*
 * Defines ModelRoleMapping, the read model that the role mapping repository returns. Also defines
 * a single-instance factory that builds a new repository around whichever command executor the
 * caller passes in.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using OneOf;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.Security.Warehouse;

/// <summary>
/// Immutable result of reading one stored role: its id, its name, its resolved members and its
/// pipelines.
/// </summary>
public sealed class ModelRoleMapping
{
    public ModelRoleMapping(Guid modelRoleId, string roleName, IODataResolvedModelRoleMembers users, IReadOnlyCollection<PipelineTableName> pipelines)
    {
        ModelRoleId = modelRoleId;
        RoleName = roleName;
        Users = users;
        Pipelines = pipelines;
    }

    public Guid ModelRoleId { get; }
    public string RoleName { get; }
    public IODataResolvedModelRoleMembers Users { get; }
    public IReadOnlyCollection<PipelineTableName> Pipelines { get; }
}

[SingleInstance(As = [typeof(IODataModelRoleMappingRepositoryFactory)])]
public class ODataModelRoleMappingRepositoryFactory : IODataModelRoleMappingRepositoryFactory
{
    /// <summary>
    /// A fresh repository per call, bound to the given executor, so the factory itself holds no
    /// warehouse state.
    /// </summary>
    public IODataModelRoleMappingRepository Create(IWarehouseCommandExecutor commandExecutor)
    {
        return new ODataModelRoleMappingRepository(commandExecutor);
    }
}
