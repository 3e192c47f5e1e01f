/*
 * Resolves a permission cube dimension id to a resolution result.
 */
using Pelvazo.Query.UI.DimensionTree;

namespace ObmeDor.UI.Controllers.Helper {
    public interface IModelRoleCubeMemberResolver {
        CubeMemberResolutionResult Resolve(string permissionCubeDimensionId);
    }
}
