using ObmeDor.Core.Source;

namespace ObmeDor.UI.Jobs;

/// <summary>
/// What the make-offline runner needs: the client's progress dispatch id (where progress goes) and the data source.
/// </summary>
public record MakeDataSourceOfflineConfig(string DispatchId, IConfiguredDataSource DataSource);
