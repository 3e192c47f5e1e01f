/*
 * Copies server and database from the serialization DTO into a DetectedDatabaseConnectionInfo.
 */
using Pelvazo.DataSource.DynamicsAx.Api.Dto;

namespace ObmeDor.DataSource.DynamicsAx.Smart.Dto
{
    public class DatabaseConnectionInfoConverter : IDatabaseConnectionInfoConverter
    {
        public DetectedDatabaseConnectionInfo FromSerializationModel(DatabaseConnectionInfo connectionInfo)
        {
            return new DetectedDatabaseConnectionInfo(connectionInfo.Server, connectionInfo.Database);
        }
    }
}
