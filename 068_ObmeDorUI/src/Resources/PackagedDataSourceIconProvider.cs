/*
 * Loads a data source package's icon from disk. It gets the installed metadata package path and
 * the package metadata, joins that path with the icon file name from the metadata, reads the
 * bytes, and tags them with a MIME type detected from both the file name and the content. Any
 * exception along the way, including cancellation, gives Maybe.None instead of failing the caller.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.UI.DataSource.DataSourceProcess;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.Core.Source;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// Registered as one shared instance; it keeps only the three injected providers, so concurrent
    /// calls share no mutable state of their own.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPackagedDataSourceIconProvider) })]
    public class PackagedDataSourceIconProvider : IPackagedDataSourceIconProvider
    {
        private readonly ILatestDataSourcePackageProvider dataSourcePackageProvider;
        private readonly ILatestDataSourceMetadataProvider dataSourceMetadataProvider;
        private readonly IMimeTypeDetector mimeTypeDetector;

        public PackagedDataSourceIconProvider(ILatestDataSourcePackageProvider dataSourcePackageProvider,
            ILatestDataSourceMetadataProvider dataSourceMetadataProvider, IMimeTypeDetector mimeTypeDetector)
        {
            this.dataSourcePackageProvider = dataSourcePackageProvider;
            this.dataSourceMetadataProvider = dataSourceMetadataProvider;
            this.mimeTypeDetector = mimeTypeDetector;
        }

        public async Task<Maybe<Icon>> GetIcon(DataSourcePackageId packageId, CancellationToken cancellationToken)
        {
            try
            {
                var path = await dataSourcePackageProvider.GetInstalledMetadataPackage(packageId, cancellationToken).ConfigureAwait(false);
                var metadata = await dataSourceMetadataProvider.GetMetadataAsync(packageId, cancellationToken).ConfigureAwait(false);
                // If metadata.Icon is an absolute path, Path.Combine returns it unchanged and the
                // package path is ignored.
                var iconPath = Path.Combine(path.Value, metadata.Icon);
                var icon = File.ReadAllBytes(iconPath);
                // The detector gets both the icon's file name and its bytes, so the MIME type can
                // come from either the extension or the content.
                var mimeType = mimeTypeDetector.GetMimeType(metadata.Icon, icon);
                return new Icon(icon, mimeType);
            }
            catch
            {
                // Swallowed on purpose: no icon is better than a bad icon.
            }
            
            return Maybe.None<Icon>();
        }
    }
}
