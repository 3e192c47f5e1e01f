/*
 * Builds the DataSourceResource for a data source package from its latest metadata. The metadata
 * name becomes the localizable display name. The state is created from the package id, the
 * metadata and a default processor architecture taken from the same metadata.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Resources;
using Pelvazo.Text;

namespace ObmeDor.UI.Controllers.Helper
{
    [SingleInstance(As = new[] { typeof(IDataSourceResourceBuilder) })]
    public class DataSourceResourceBuilder : IDataSourceResourceBuilder
    {
        private ILatestDataSourceMetadataProvider _dataSourceMetadataProvider;
        private DataSourceStateFactory _dataSourceStateFactory;

        public DataSourceResourceBuilder(ILatestDataSourceMetadataProvider dataSourceMetadataResource, DataSourceStateFactory dataSourceStateFactory)
        {
            _dataSourceMetadataProvider = dataSourceMetadataResource;
            _dataSourceStateFactory = dataSourceStateFactory;
        }

        public async Task<DataSourceResource> CreateDataSourceResource(DataSourcePackageId dataSourcePackageId, CancellationToken cancellationToken)
        {
            // This fetch is made with CancellationToken.None, while the architecture lookup below
            // makes its own metadata fetch with the caller's token.
            var dataSourceMetadataModel = await _dataSourceMetadataProvider.GetMetadataAsync(dataSourcePackageId, CancellationToken.None).ConfigureAwait(false);
            var dataSourceName = dataSourceMetadataModel.Name;

            return new DataSourceResource(new LocalizableString(dataSourceName), this._dataSourceStateFactory.Create(dataSourcePackageId, await this.DefaultProcessorArchitecture(dataSourcePackageId, cancellationToken), dataSourceMetadataModel));
        }

        private async Task<global::ObmeDor.DataSource.ProcessorArchitecture> DefaultProcessorArchitecture(DataSourcePackageId dataSourcePackageId, CancellationToken cancellationToken)
        {
            var metadata = await this._dataSourceMetadataProvider.GetMetadataAsync(dataSourcePackageId, cancellationToken);
            // The first listed supported architecture is taken as the default, and its name is
            // converted to the ProcessorArchitecture enum by name. First() throws when the list is
            // empty.
            return EnumTypeHelper.ConvertByName<global::ObmeDor.DataSource.ProcessorArchitecture>(metadata.SupportedProcessorArchitectures.First());
        }
    }
}
