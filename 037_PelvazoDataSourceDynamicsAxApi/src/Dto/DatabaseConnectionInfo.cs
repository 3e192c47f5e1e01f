namespace Pelvazo.DataSource.DynamicsAx.Api.Dto;

/// <summary>
/// The SQL server and database the application server reads from.
/// </summary>
public record DatabaseConnectionInfo(string Server, string Database);
