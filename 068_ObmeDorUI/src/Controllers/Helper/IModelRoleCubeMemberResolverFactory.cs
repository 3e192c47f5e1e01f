/*
 * Creates model role cube member resolvers, either from dimension tree drop info or from a
 * read-only list of resource ids.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Query.UI.DimensionTree;

namespace ObmeDor.UI.Controllers.Helper {
    public interface IModelRoleCubeMemberResolverFactory {
        IModelRoleCubeMemberResolver CreateDimensionTreeNodeResolver(QueryPartDropInfo dropInfo);

        IModelRoleCubeMemberResolver CreateResourceResolver(IReadOnlyList<Guid> resourceIds);
    }
}
