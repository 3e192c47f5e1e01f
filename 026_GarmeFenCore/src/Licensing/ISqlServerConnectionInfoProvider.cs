/*
 * Exposes the SQL Server version, server name and database name as strings.
 */
namespace GarmeFen.Core.Licensing;

public interface ISqlServerConnectionInfoProvider
{
    string ServerVersion { get; }
    string ServerName { get; }
    string DatabaseName { get; }
}
