/*
 * Finds the text collection provider for the newest version of a data source package. It resolves
 * the latest version first, then asks the text collection provider for that exact package.
 */
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using ObmeDor.Core.DataSources.Localization;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource.DataSourceProcess;

namespace ObmeDor.UI.DataSourceMetadata
{
    [SingleInstance(As = new[] { typeof(ILatestDataSourceTextCollectionProvider) })]
    public class LatestDataSourceTextCollectionProvider : ILatestDataSourceTextCollectionProvider
    {
        private readonly IDataSourcePackageNameProvider _dataSourcePackageNameProvider;
        private readonly IDataSourceTextCollectionProvider _textCollectionProvider;

        public LatestDataSourceTextCollectionProvider(IDataSourcePackageNameProvider dataSourcePackageNameProvider,
            IDataSourceTextCollectionProvider textCollectionProvider)
        {
            _dataSourcePackageNameProvider = dataSourcePackageNameProvider;
            _textCollectionProvider = textCollectionProvider;
        }

        public async Task<ITextCollectionProvider> GetTextCollectionProvider(DataSourcePackageId packageId,
            CancellationToken cancellationToken)
        {
            // The version has to be resolved first, because the text lookup is keyed by the
            // resolved package rather than by the bare id.
            var package =
                await _dataSourcePackageNameProvider.GetLatest(packageId, cancellationToken).ConfigureAwait(false);
            return await _textCollectionProvider.GetTextCollectionProvider(package, cancellationToken)
                .ConfigureAwait(false);
        }
    }
}
