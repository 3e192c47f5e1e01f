/*
 * Immutable pairing of a data source package name with its loaded metadata.
 */
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.UI.DataSource.DataSourceProcess;

namespace ObmeDor.UI.DataSourceMetadata
{
    public record DataSourcePackageNameWithMetadata(
        DataSourcePackageName Name,
        IDataSourceMetadataModel Metadata)
    {
    }
}
