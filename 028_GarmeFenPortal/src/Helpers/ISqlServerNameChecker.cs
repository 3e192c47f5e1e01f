/*
 * Tells whether a SQL Server name refers to this machine.
 */
namespace GarmeFen.Portal.Helpers
{
    public interface ISqlServerNameChecker
    {
        bool MatchesThisMachine(string serverName);
    }
}
