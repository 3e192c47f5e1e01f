using Pelvazo.DataSource.PelvazoDataSource.Api;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// Supplies read-only connection settings for the Pelvazo database.
/// </summary>
public interface IPelvazoDatabaseConnectionDetailsProvider
{
    Task<PelvazoDatabaseConnectionSettings> GetReadOnlyConnectionSettings();
}
