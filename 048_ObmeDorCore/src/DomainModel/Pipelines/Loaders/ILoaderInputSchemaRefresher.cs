using System.Threading.Tasks;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Object that can update the input schema of a loader, which
/// for many types of loaders means going out to the latest
/// input file, data source, or data target to get an updated input schema, which
/// means entering UI into the model and modifying it to stay up-to-date with
/// the latest updates.
/// </summary>
public interface ILoaderInputSchemaRefresher
{
    /// <summary>
    /// Refresh the input or source schema of the provided pipeline.
    /// </summary>
    Task RefreshInputSchema(Serilog.ILogger logger, CancellationToken cancellationToken);
}
