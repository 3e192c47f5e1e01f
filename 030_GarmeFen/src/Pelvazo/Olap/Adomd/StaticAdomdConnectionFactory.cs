/*
 * Supplies one process-wide ADOMD connection factory: Instance returns Override when it is set,
 * otherwise a default built once from the current application settings, a pool factory with no
 * loan listeners, and a static cache provider.
 */
using System.Linq;
using Microsoft.AnalysisServices.AdomdClient;
using GarmeFen.Core.Pooling;
using GarmeFen.Core.Settings;
using Pelvazo.Caching;
using Pelvazo.Olap.Adomd;

namespace Pelvazo.Olap.Adomd;

public static class StaticAdomdConnectionFactory
{
    public static IAdomdConnectionFactory Override { private get; set; }

    public static IAdomdConnectionFactory Instance => Override ?? Default;

    private static readonly IAdomdConnectionFactory Default = new AdomdConnectionFactory(
        new ConnectionSharingHelper(),
        new ConnectionConfigProvider(ApplicationSettings.Current),
        new AdomdConnectionPoolFactory(Enumerable.Empty<IResourceLoanListener<AdomdConnection>>()),
        new StaticCacheProvider());
}
