/*
 * Gives synchronous callers a blocking way to get a data source package's text collection
 * provider.
 */
using GarmeFen.Core;
using ObmeDor.Core.Source;
namespace ObmeDor.Core.DataSources.Localization;

public static class LatestDataSourceTextCollectionProviderExtensions
{
    public static ITextCollectionProvider BlockAndGetTextCollectionProvider(
        this ILatestDataSourceTextCollectionProvider provider,
        DataSourcePackageId packageId) =>
        provider.GetTextCollectionProvider(packageId, CancellationToken.None)
            .ConfigureAwait(false).GetAwaiter().GetResult();
}
