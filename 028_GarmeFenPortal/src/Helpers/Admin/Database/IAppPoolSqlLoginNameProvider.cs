/*
 * Maps a server instance name to a SQL login name string.
 */
namespace GarmeFen.Portal.Helpers.Admin.Database;

public interface IAppPoolSqlLoginNameProvider
{
    string GetAppPoolSqlLoginName(string serverInstanceName);
}
