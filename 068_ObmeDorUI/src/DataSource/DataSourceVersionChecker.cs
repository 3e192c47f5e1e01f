/*
 * Detects settings saved under a newer settings version than the latest metadata known for their
 * package.
 */
using System.Threading;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSourceMetadata;

namespace ObmeDor.UI.DataSource
{
    [SingleInstance(As = new[] { typeof(IDataSourceVersionChecker) })]
    public class DataSourceVersionChecker : IDataSourceVersionChecker
    {
        private readonly ILatestDataSourceMetadataProvider metadataProvider;

        public DataSourceVersionChecker(ILatestDataSourceMetadataProvider metadataProvider)
        {
            this.metadataProvider = metadataProvider;
        }
        
        public bool IsSettingsFromFuture(IDataSourceSettingCollection dataSourceSettings,
                                         DataSourcePackageId packageId,
                                         CancellationToken cancellationToken)
        {
            // Returns true only when the stored version is strictly greater: 4.0 against metadata
            // 3.0 is true, and 3.0 against 3.0 is false. Metadata is fetched synchronously with
            // the caller's token.
            return dataSourceSettings.Version > metadataProvider.GetMetadata(packageId, cancellationToken).SettingMetadataDefinitions.Version;
        }
    }
}
