using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
/// Captures the data related to an exception. When used in preloading, it is assumed that the pipeline settings where not modified
/// </summary>
public sealed record DataSourceErrorFailureContext(string? DataGatewayName, DataGatewayId GatewayId, string DataSourceName, List<string> FilePaths, DataSourcePackageId PackageId, string? ErrorMessage = null) : ITaskFailureContext
{
    /// <summary>
    /// Throws when the loader has no valid data source, so callers get an exception rather than a
    /// context with a missing name; the error message stays null.
    /// </summary>
    public static DataSourceErrorFailureContext FromPipeline(IPipeline pipeline)
    {
        var ds = pipeline.ResolveDataSource() ?? throw new DataSourceNotFoundException(pipeline);
        return new DataSourceErrorFailureContext(pipeline.DataGatewayName(), pipeline.DataGatewayId(), ds.Name, FindPaths(ds.Settings), ds.PackageId);
    }

    /// <summary>
    /// Two instances are equal if they have the same gateway, data source, file paths, package and error message
    /// </summary>
    public bool Equals(DataSourceErrorFailureContext? other)
    {
        // Overrides the record's generated equality because the list would otherwise compare by
        // reference; this compares the paths element by element and in order.
        return other != null &&
               DataGatewayName == other.DataGatewayName &&
               GatewayId == other.GatewayId &&
               DataSourceName == other.DataSourceName &&
               ErrorMessage == other.ErrorMessage &&
               FilePaths.SequenceEqual(other.FilePaths) &&
               PackageId == other.PackageId;
    }

    /// <summary>
    /// Concatenates gateway name, data source name, error message, file paths and package into a single string
    /// </summary>
    public override int GetHashCode()
    {
        // Built from the same fields as Equals except GatewayId, so equal instances always hash
        // alike; contexts that differ only in gateway id share a hash.
        return string.Join("-", DataGatewayName ?? "", DataSourceName, ErrorMessage, FilePaths.Join(","), (string)PackageId).GetHashCode();
    }

    /// <summary>
    /// Only file-type settings contribute, keeping their order, which matters for equality.
    /// </summary>
    private static List<string> FindPaths(IDataSourceSettingCollection dataSourceSettingCollection)
    {
        return dataSourceSettingCollection.Settings.OfType<IDataSourceFileSetting>().Select(fs => fs.Value).ToList();
    }
}
