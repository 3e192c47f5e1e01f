using ObmeDor.Core.Jobs;

namespace ObmeDor.FinancialDimensions;

/// <summary>
/// Reads the connector's own metadata about its dimensions (JSON text, or null when it has none);
/// it is stored with the data source's known source dimensions.
/// </summary>
public interface ILoadMetadataJob : IJob
{
    string Metadata { get; }
}
