/*
 * Builds the summary context for one data source resource. It first resolves the latest package
 * name, then fetches localised text and metadata for that package at the same time, wraps the
 * resource's child blobs as a file provider, and decides whether a data gateway applies. It is
 * registered as one shared instance and keeps no per-call state.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSource.DataSourceProcess;
using ObmeDor.UI.DataSourceMetadata;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Threading.Tasks;

namespace ObmeDor.UI.Resources.SummaryBuilders;

[SingleInstance(As = new[] {typeof(IDataSourceSummaryContextProvider)})]
public class DataSourceSummaryContextProvider(
    IDataSourcePackageNameProvider packageNameProvider,
    IDataSourceMetadataProvider metadataProvider,
    IDataSourceTextCollectionProvider dataSourceTextCollections,
    IDataSourceConditionSatisfiedJudge conditionSatisfiedJudge,
    IDataSourceSupportsDataGatewaysJudge supportsDataGateways)
    : IDataSourceSummaryContextProvider
{
    public async Task<DataSourceSummaryContext> CreateSummaryContext(
        IDataSourceResource resource,
        ISummaryResourceProvider resourceProvider,
        CultureInfo culture,
        CancellationToken cancellationToken)
    {
        // Both the text and the metadata lookups depend on the package name, so it must be
        // resolved first.
        var packageName = await packageNameProvider.GetLatest(resource.Data.PackageId, cancellationToken)
            .ConfigureAwait(false);
        // Both lookups run concurrently, and their results are deconstructed in the same order the
        // tasks are listed.
        var (textCollection, metadata) = await (GetTextCollection(packageName, culture, cancellationToken),
            metadataProvider.GetMetadata(packageName, cancellationToken)).WhenAll().ConfigureAwait(false);

        var settingCollection = resource.Data.Settings;
        // Only child resources that are blobs are kept, and they become the stored file for this
        // summary.
        var fileStreamProvider =
            new SummaryFileStreamProvider(resourceProvider
                .SearchChildResources(resource.Id)
                .OfType<Blob>()
                .ToArray());

        return new DataSourceSummaryContext(
            settingCollection,
            fileStreamProvider,
            textCollection,
            metadata,
            conditionSatisfiedJudge,
            resource.Data.DataGatewayId.Any() &&
            supportsDataGateways.SupportsDataGateways(metadata, settingCollection, fileStreamProvider));
    }

    private async Task<TextCollection> GetTextCollection(
        DataSourcePackageName packageName,
        CultureInfo culture,
        CancellationToken cancellationToken) =>
        (await dataSourceTextCollections.GetTextCollectionProvider(packageName, cancellationToken)
            .ConfigureAwait(false)).TextCollection(culture);
}
