namespace ObmeDor.DataSource.DynamicsAx.Smart
{
    /// <summary>
    /// The SQL Server and database a Dynamics AX installation keeps its data in, as the data-source process detected
    /// them from the AX connection (shown on the source connection details page).
    /// </summary>
    public class DetectedDatabaseConnectionInfo
    {
        public DetectedDatabaseConnectionInfo(string server, string database)
        {
            Server = server;
            Database = database;
        }

        public string Server { get; }

        public string Database { get; }
    }
}
