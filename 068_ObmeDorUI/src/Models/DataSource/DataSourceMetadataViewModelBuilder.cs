/*
 * Assembles the view model that shows a configured data source's package metadata. Build first
 * resolves the latest package for the data source's package id. It then uses that package to load
 * the metadata, the install date and a text collection provider, while the allowed hotfix version
 * is looked up by package id alone. All these results go into a new DataSourceMetadataViewModel,
 * together with the injected culture provider and condition converter and a setting-metadata
 * factory that shares the same culture, text and converter instances.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Cultures;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSource.DataSourceProcess;
using ObmeDor.UI.DataSourceMetadata;

#nullable enable

namespace ObmeDor.UI.Models.DataSource
{
    public class DataSourceMetadataViewModelBuilder
    {
        private readonly ICultureProvider _cultureProvider;
        private readonly IDataSourcePackageNameProvider _packageNameProvider;
        private readonly IDataSourceMetadataProvider _metadataProvider;
        private readonly IDataSourceTextCollectionProvider _dataSourceTextCollectionProvider;
        private readonly IDisabledOnConditionConverter _disabledOnConditionConverter;
        private readonly IDataSourceHotfixVersionProvider _dataSourceHotfixVersionProvider;
        private readonly IDataSourcePackageInstallDateProvider _dataSourcePackageInstallDateProvider;

        public DataSourceMetadataViewModelBuilder(ICultureProvider cultureProvider, IDataSourcePackageNameProvider packageNameProvider,
            IDataSourceMetadataProvider metadataProvider, IDataSourceTextCollectionProvider dataSourceTextCollectionProvider,
            IDisabledOnConditionConverter disabledOnConditionConverter, IDataSourceHotfixVersionProvider dataSourceHotfixVersionProvider,
            IDataSourcePackageInstallDateProvider dataSourcePackageInstallDateProvider)
        {
            _cultureProvider = cultureProvider;
            _packageNameProvider = packageNameProvider;
            _metadataProvider = metadataProvider;
            _dataSourceTextCollectionProvider = dataSourceTextCollectionProvider;
            _disabledOnConditionConverter = disabledOnConditionConverter;
            _dataSourceHotfixVersionProvider = dataSourceHotfixVersionProvider;
            _dataSourcePackageInstallDateProvider = dataSourcePackageInstallDateProvider;
        }

        /// <summary>
        /// The cancellation token reaches only the three awaited lookups, because the hotfix and
        /// install-date lookups are synchronous. The awaits run one after another, so a failure or
        /// cancellation in any of them ends the build and no view model is returned.
        /// </summary>
        public async Task<DataSourceMetadataViewModel> Build(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            // Every later package-based lookup needs this result, so this call must finish first.
            // ConfigureAwait(false) lets the continuations run without going back to the caller's
            // synchronization context.
            var package = await _packageNameProvider.GetLatest(dataSource.PackageId, cancellationToken).ConfigureAwait(false);
            var metadata = await _metadataProvider.GetMetadata(package, cancellationToken).ConfigureAwait(false);
            var hotFixVersion = _dataSourceHotfixVersionProvider.GetAllowedHotfixVersion(dataSource.PackageId);
            var installedOn = _dataSourcePackageInstallDateProvider.GetInstalledDate(package);
            var textCollectionProvider = await _dataSourceTextCollectionProvider.GetTextCollectionProvider(package, cancellationToken)

                .ConfigureAwait(false);

            // The factory is created on each call because it holds the package-specific text
            // collection provider.
            return new DataSourceMetadataViewModel(package, metadata, hotFixVersion, installedOn, _cultureProvider, textCollectionProvider, _disabledOnConditionConverter,
                new DataSourceSettingMetadataViewModelFactory(_cultureProvider, textCollectionProvider, _disabledOnConditionConverter));
        }
    }
}
