/*
 * Looks up a named set resource by the reference's id through the user resource service and, when
 * one is found, wraps it in a private read-only view that exposes its set list's dimensionality
 * and the cube name of its connection.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.ModelSecurity;

public class ModelRoleDimensionPermissionNamedSetFilterResolver : IModelRoleDimensionPermissionNamedSetFilterResolver
{
    public ModelRoleDimensionPermissionNamedSetFilterResolver(IUserResourceService resourceService)
    {
        this.resourceService = resourceService;
    }

    public IResolvedModelRoleDimensionPermissionNamedSetFilter? Resolve(INamedSetReference namedSetId)
    {
        var namedSet = resourceService.GetForRead<Pelvazo.Query.QueryParts.PelvazoNamedSet>(namedSetId.Id);
        // A missing resource gives null rather than an exception, so callers must check the result
        // before reading dimensionality or cube name.
        return namedSet == null ? null : new ResolvedModelRoleDimensionPermissionNamedSetFilter(namedSet);
    }

    private class ResolvedModelRoleDimensionPermissionNamedSetFilter : IResolvedModelRoleDimensionPermissionNamedSetFilter
    {
        public ResolvedModelRoleDimensionPermissionNamedSetFilter(Pelvazo.Query.QueryParts.PelvazoNamedSet pelvazoNamedSet)
        {
            this.pelvazoNamedSet = pelvazoNamedSet;
        }

        public IReadOnlyList<string> Dimensionality => pelvazoNamedSet.SetList.Dimensionality;

        /// <summary>
        /// Null when the named set has no connection.
        /// </summary>
        public string? ConnectedCubeName => pelvazoNamedSet.Connection?.CubeName;

        private readonly Pelvazo.Query.QueryParts.PelvazoNamedSet pelvazoNamedSet;
    }

    private readonly IUserResourceService resourceService;
}
