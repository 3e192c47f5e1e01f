/*
 * Turns the API's DatabaseConnectionInfo DTO into a DetectedDatabaseConnectionInfo model.
 */
using Pelvazo.DataSource.DynamicsAx.Api.Dto;

namespace ObmeDor.DataSource.DynamicsAx.Smart.Dto
{
	public interface IDatabaseConnectionInfoConverter
	{
		DetectedDatabaseConnectionInfo FromSerializationModel(DatabaseConnectionInfo connectionInfo);
	}
}
