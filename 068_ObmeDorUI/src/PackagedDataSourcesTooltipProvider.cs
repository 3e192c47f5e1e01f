/*
 * Builds tooltip information for a data source package from a JSON file inside its installed
 * metadata package. The package id followed by ".Tooltips" serves as both the tooltip namespace
 * and the tooltip id. The file path joins the metadata location, the Localization folder and the
 * file name.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core;
using ObmeDor.UI.DataSource.DataSourceProcess;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSourceMetadata;
using Pelvazo.Web.Core.Tooltips;

namespace ObmeDor.UI
{
    public class PackagedDataSourcesTooltipProvider
    {
        private readonly ILatestDataSourcePackageProvider dataSourcePackageProvider;
        private readonly IPackagedTextCollectionProviderFactory collectionProviderFactory;
        private const string TooltipFileName = "tooltips.json";
        private const string TooltipPath = "Localization";

        public PackagedDataSourcesTooltipProvider(ILatestDataSourcePackageProvider dataSourcePackageProvider,
            IPackagedTextCollectionProviderFactory collectionProviderFactory)
        {
            this.dataSourcePackageProvider = dataSourcePackageProvider;
            this.collectionProviderFactory = collectionProviderFactory;
        }

        public async Task<TooltipInfo> GetTooltip(DataSourcePackageId dataSourcePackageId, CancellationToken cancellationToken)
        {
            // For example, a package id that formats as Sales gives the namespace and id
            // Sales.Tooltips.
            var tooltipNamespace = $"{dataSourcePackageId}.Tooltips";
            var tooltipId = tooltipNamespace;
            // Unlike the awaits in the helper, this await has no ConfigureAwait(false), so the
            // method resumes on the captured context.
            var tooltipCollectionProvider = await GetTextCollectionProvider(dataSourcePackageId, tooltipNamespace, cancellationToken);
            return new TooltipInfo(tooltipId, tooltipCollectionProvider);
        }

        private async Task<ITextCollectionProvider> GetTextCollectionProvider(DataSourcePackageId dataSourcePackageId,
            string tooltipNamespace, CancellationToken cancellationToken)
        {
            var metadataResult = await dataSourcePackageProvider.GetInstalledMetadataPackage(dataSourcePackageId, cancellationToken)
                .ConfigureAwait(false);
            // metadataResult.Value is used as the base directory. For a value pkg, the path
            // becomes pkg, then Localization, then tooltips.json, joined with the platform
            // separator.
            var fileName = Path.Combine(metadataResult.Value, TooltipPath, TooltipFileName);
            return collectionProviderFactory.Build(tooltipNamespace, fileName);
        }
    }
}
