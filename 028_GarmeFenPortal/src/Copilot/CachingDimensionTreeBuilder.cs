/*
 * Wraps a DimensionTreeBuilder with the shared cube cache so that repeated requests reuse one
 * built tree. Build derives a key from the connection's security hash, the user id and the current
 * UI culture. It returns a cached tree when one is found, and otherwise builds, stores and returns
 * a new one. Entries slide out after an hour unused and are also bound to resource dependencies.
 */
using System;

using Autofac.AttributeExtensions;

using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Olap;
using Pelvazo.Caching;
using Pelvazo.Olap;
using Pelvazo.Query.CubeModel;
using Pelvazo.Web.Core.Copilot;

namespace GarmeFen.Portal.Copilot;

[SingleInstance]
public class CachingDimensionTreeBuilder {
    private static readonly TimeSpan SlidingExpiry = TimeSpan.FromHours(1);

    /// <summary>
    /// Passed with each insert so that the entry is linked to resources generally and to the
    /// named-set and calculated-member resource types.
    /// </summary>
    private static readonly PelvazoCacheDependency ResourceDependencies =
        CacheDependencies.Resource.Or(CacheDependencies.ResourceType("PelvazoNamedSet"), CacheDependencies.ResourceType("PelvazoCalculatedMember"));

    private readonly DimensionTreeBuilder inner;
    private readonly ICubeSecurityHashHelper cubeSecurityHashHelper;
    private readonly ICacheProvider cacheProvider;

    public CachingDimensionTreeBuilder(
        DimensionTreeBuilder inner,
        ICubeSecurityHashHelper cubeSecurityHashHelper,
        ICacheProvider cacheProvider
    ) {
        this.inner = inner;
        this.cubeSecurityHashHelper = cubeSecurityHashHelper;
        this.cacheProvider = cacheProvider;
    }

    public virtual DimensionTree Build(CopilotContext context, ICubeConnectionInfo connection, ICubeDefinition cubeDef) {
        var cacheKey = CacheKeyFor(context, connection);

        var cached = cacheProvider.Shared.GetCubeItem(connection, cacheKey) as DimensionTree;
        // Only a non-null DimensionTree counts as a hit; a miss, or any other object under the
        // key, falls through to a fresh build.
        if (cached != null) {
            return cached;
        }

        var tree = inner.Build(context, connection, cubeDef);
        cacheProvider.Shared.InsertCubeItem(connection, cacheKey, tree, CacheExpireType.Sliding, SlidingExpiry, ResourceDependencies);

        return tree;
    }

    private string CacheKeyFor(CopilotContext context, ICubeConnectionInfo connection) {
        var securityHash = cubeSecurityHashHelper.AnalysisServicesSecurityHash(connection);

        // Because the user and UI culture are part of the key, two users on one cube, or one user
        // switching language, get separate trees.
        return $"DimensionTree:{securityHash}:{context.User.UserId}:{System.Globalization.CultureInfo.CurrentUICulture.Name}";
    }
}
