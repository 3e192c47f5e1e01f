namespace Pelvazo.DataSource.PelvazoDataSource.Api
{
    /// <summary>
    /// Read-only connection settings of the Pelvazo database, as handed to the connector's process.
    /// </summary>
    public class PelvazoDatabaseConnectionSettings
    {
        /// <summary>
        /// The portal database's connection string with read-only application intent (null when no database is set up).
        /// </summary>
        public string? ConnectionString { get; set; }
    }
}
