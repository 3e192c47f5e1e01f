/*
 * Resolves the localized text for a data source package. It asks the package provider for the
 * installed metadata package and builds the path Localization/text.json under the package's Value.
 * The collection provider built for that path, keyed by the package id, is then wrapped in a
 * DataSourceGeneratedSettingTextCollectionProvider.
 */
using Autofac.AttributeExtensions;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core;
using ObmeDor.UI.DataSource.DataSourceProcess;
using ObmeDor.UI.Modules;

namespace ObmeDor.UI.DataSourceMetadata
{
    [SingleInstance(As = new[] { typeof(IDataSourceTextCollectionProvider) })]
    public class DataSourceTextCollectionProvider : IDataSourceTextCollectionProvider
    {
        readonly IDataSourcePackageProvider dataSourcePackageProvider;
        readonly IPackagedTextCollectionProviderFactory collectionProviderFactory;
        
        const string TextFileName = "text.json";
        const string TextPath = "Localization";

        public DataSourceTextCollectionProvider(IDataSourcePackageProvider dataSourcePackageProvider, IPackagedTextCollectionProviderFactory collectionProviderFactory)
        {
            this.dataSourcePackageProvider = dataSourcePackageProvider;
            this.collectionProviderFactory = collectionProviderFactory;
        }

        public async Task<ITextCollectionProvider> GetTextCollectionProvider(DataSourcePackageName package, CancellationToken cancellationToken)
        {
            var packageData = await dataSourcePackageProvider.GetInstalledMetadataPackage(package, cancellationToken).ConfigureAwait(false);
            // Path.Combine joins the parts with the platform separator. For example, a Value of
            // "pkg" gives "pkg/Localization/text.json" on Unix-style systems.
            var textFilePath = Path.Combine(packageData.Value, TextPath, TextFileName);
            
            return new DataSourceGeneratedSettingTextCollectionProvider(collectionProviderFactory.Build(package.Id, textFilePath));
        }
    }
}
