/*
 * Resets a data source resource's sensitive settings to the defaults taken from the latest
 * metadata of its package, and drops its OAuth token references. The provider supplies the package
 * metadata. Its settings definitions and their version are wrapped in a
 * DataSourceSettingsMetadata. The default sensitive values from that object are then written onto
 * the resource data, and afterwards the changed flag and the token list are reset.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.NuGet;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Resources;
using GarmeFen.Core.Resources;

#nullable disable

namespace ObmeDor.UI.DataSource
{
    /// <summary>
    /// Registered once, as the handler for DataSourceResource through its generic interface.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IResourceClearSensitiveInfoHandler<DataSourceResource>) })]
    public class DataSourceClearSensitiveInfoHandler : IResourceClearSensitiveInfoHandler<DataSourceResource>
    {
        private readonly ILatestDataSourceMetadataProvider _dataSourceMetadataProvider;
        public DataSourceClearSensitiveInfoHandler(ILatestDataSourceMetadataProvider dataSourceMetadataProvider)
        {
            _dataSourceMetadataProvider = dataSourceMetadataProvider;
        }

        public void HandleCleanSensitiveInfo(DataSourceResource dataSourceResource)
        {
            // Blocks on the async metadata lookup, because this handler has a synchronous
            // contract. A package that is not installed or whose metadata cannot be built throws
            // to the caller, as its sensitive settings cannot be told apart without the metadata.
            var metadata = SettingsMetadata(dataSourceResource.Data.PackageId, CancellationToken.None).ConfigureAwait(false).GetAwaiter().GetResult();

            // Settings are overwritten one at a time from the default sensitive values in the
            // metadata.
            metadata.DefaultSensitiveValues.Settings.ForEach(s => dataSourceResource.Data.UpdateSetting(s));

            // Set after the defaults are applied, so the flag ends false whatever UpdateSetting
            // did to it.
            dataSourceResource.Data.InitialSettingsChanged = false;
            // An empty array rather than null, so readers can enumerate the tokens without a null
            // check.
            dataSourceResource.Data.OAuthTokens = Array.Empty<GarmeFen.Core.OAuthTokens.OAuthTokenId>();
        }

        private async Task<IDataSourceSettingsMetadata> SettingsMetadata(
            DataSourcePackageId dataSourcePackageId,
            CancellationToken cancellationToken)
        {
            var metadata = await GetMetadata(dataSourcePackageId, cancellationToken).ConfigureAwait(false);
            // Pairs all settings definitions of the package with their definitions version.
            return new DataSourceSettingsMetadata(metadata.SettingMetadataDefinitions.AllSettingsMetadata, metadata.SettingMetadataDefinitions.Version);
        }

        private async Task<Pelvazo.DataSource.Api.Metadata.Model.IDataSourceMetadataModel> GetMetadata(
            DataSourcePackageId dataSourcePackageId,
            CancellationToken cancellationToken)
        {
            return await _dataSourceMetadataProvider.GetMetadataAsync(dataSourcePackageId, cancellationToken).ConfigureAwait(false);
        }
    }
}
