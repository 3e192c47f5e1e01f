namespace Pelvazo.DataSource.PelvazoDataSource.Api
{
    /// <summary>
    /// Read-only connection settings of the Pelvazo database, as handed to the connector's process. No file reads a
    /// member of it yet.
    /// </summary>
    public class PelvazoDatabaseConnectionSettings
    {
    }
}
