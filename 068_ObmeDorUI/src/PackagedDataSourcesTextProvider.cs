/*
 * Produces the client text entry for a data source package. It looks up the latest package name
 * for the id, gets that package's text collection provider, and reads the values for the current
 * content culture. The entry is keyed by the package id cast to a string.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Cultures;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource.DataSourceProcess;
using ObmeDor.UI.DataSourceMetadata;
using Pelvazo.Web.Core.Scripts;

namespace ObmeDor.UI
{
    public class PackagedDataSourcesTextProvider
    {
        private readonly ICultureProvider cultureProvider;
        private readonly IDataSourceTextCollectionProvider dataSourceTextCollectionProvider;
        private readonly IDataSourcePackageNameProvider packageNameProvider;

        public PackagedDataSourcesTextProvider(
            ICultureProvider cultureProvider,
            IDataSourceTextCollectionProvider dataSourceTextCollectionProvider,
            IDataSourcePackageNameProvider packageNameProvider)
        {
            this.cultureProvider = cultureProvider;
            this.dataSourceTextCollectionProvider = dataSourceTextCollectionProvider;
            this.packageNameProvider = packageNameProvider;
        }

        /// <summary>
        /// Cancellation is passed to both lookups. ConfigureAwait(false) lets each continuation run
        /// without returning to the caller's context.
        /// </summary>
        public async Task<ClientTextEntry> GetText(DataSourcePackageId dataSourcePackageId, CancellationToken cancellationToken)
        {
            var packageName = await packageNameProvider.GetLatest(dataSourcePackageId, cancellationToken)
                .ConfigureAwait(false);
            var provider = await dataSourceTextCollectionProvider.GetTextCollectionProvider(packageName, cancellationToken)
                .ConfigureAwait(false);
            return new ClientTextEntry((string)dataSourcePackageId, provider.TextCollection(cultureProvider.ContentCulture).GetValues());
        }
    }
}
