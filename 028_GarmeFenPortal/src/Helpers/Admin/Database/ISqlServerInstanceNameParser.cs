/*
 * Returns the host name for a SQL Server instance name string.
 */
namespace GarmeFen.Portal.Helpers.Admin.Database;

public interface ISqlServerInstanceNameParser
{
    string GetHostName(string instanceName);
}
