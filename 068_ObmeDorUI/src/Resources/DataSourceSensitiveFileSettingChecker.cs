/*
 * Reports whether a data source package's stored file setting is marked sensitive. It fetches the
 * latest metadata for the package, wraps that metadata's setting definitions and version in a
 * settings metadata object, and reads the sensitivity flag of its stored file definition.
 * Registered as a single shared instance.
 */
using Autofac.AttributeExtensions;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSourceMetadata;

namespace ObmeDor.UI.Resources
{
    [SingleInstance(As = new[] { typeof(IDataSourceSensitiveFileSettingChecker) })]
    public class DataSourceSensitiveFileSettingChecker : IDataSourceSensitiveFileSettingChecker
    {
        private readonly ILatestDataSourceMetadataProvider _dataSourceMetadataProvider;

        public DataSourceSensitiveFileSettingChecker(ILatestDataSourceMetadataProvider dataSourceMetadataProvider)
        {
            _dataSourceMetadataProvider = dataSourceMetadataProvider;
        }

        public async Task<bool> HasSensitiveFileSetting(DataSourcePackageId packageId, CancellationToken cancellationToken)
        {
            IDataSourceSettingsMetadata metadata = await SettingsMetadata(packageId, cancellationToken);
            // A package with no stored file definition gives null here, which is not equal to
            // true, so the answer is false.
            return metadata.StoredFileDefinition?.IsSensitive == true;
        }

        private async Task<IDataSourceSettingsMetadata> SettingsMetadata(DataSourcePackageId packageId, CancellationToken cancellationToken)
        {
            var metadata = await GetMetadata(packageId, cancellationToken);

            return new DataSourceSettingsMetadata(metadata.SettingMetadataDefinitions.AllSettingsMetadata, metadata.SettingMetadataDefinitions.Version);
        }

        private Task<Pelvazo.DataSource.Api.Metadata.Model.IDataSourceMetadataModel> GetMetadata(DataSourcePackageId packageId, CancellationToken cancellationToken)
        {
            // The cancellation token is passed straight through, so the metadata lookup can be
            // cancelled.
            return _dataSourceMetadataProvider.GetMetadataAsync(packageId, cancellationToken);
        }
    }
}
