/*
 * Signals that a data source's metadata model could not be built. It names the source by type name
 * or by package id and keeps the underlying failure as the inner exception.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata;

public class FailedToBuildMetadataModelException : Exception
{
    public FailedToBuildMetadataModelException(Type dataSourceType, Exception innerException) : base(
        $"Could not build metadata model for data source {dataSourceType.Name}", innerException)
    {
    }

    public FailedToBuildMetadataModelException(DataSourcePackageId dataSourcePackageId, Exception innerException) :
        // ReSharper disable once StringLiteralTypo
        base($"Could not build metadata model for data source {dataSourcePackageId}", innerException)
    {
    }
}
