/*
 * Reports whether a SQL Server connection can be made: the shared Success instance means it can,
 * and Fail returns a new instance holding the reason.
 */
namespace GarmeFen.Core.Persistence.Sql.Configuration;

public class ConnectionResult
{
    public static readonly ConnectionResult Success = new ConnectionResult(true);

    public static ConnectionResult Fail(string message)
    {
        return new ConnectionResult(false, message);
    }

    private ConnectionResult(bool canConnect, string failureMessage = null)
    {
        CanConnect = canConnect;
        FailureMessage = failureMessage;
    }

    public bool CanConnect { get; }
    public string FailureMessage { get; }
}
