/*
 * Reports whether a database can be created: the shared Success instance carries no message or
 * code, while Fail returns a new instance holding both a message and an error code.
 */
namespace GarmeFen.Core.Persistence.Sql.Configuration;

public class DatabaseCreationResult
{
    private DatabaseCreationResult(bool canCreate, string failureMessage = null, DatabaseCreationErrorCode? errorCode = null)
    {
        CanCreate = canCreate;
        FailureMessage = failureMessage;
        ErrorCode = errorCode;
    }

    public static readonly DatabaseCreationResult Success = new DatabaseCreationResult(true);

    public static DatabaseCreationResult Fail(string message, DatabaseCreationErrorCode errorCode)
    {
        return new DatabaseCreationResult(false, message, errorCode);
    }

    public bool CanCreate { get; }

    public string FailureMessage { get; }

    public DatabaseCreationErrorCode? ErrorCode { get; set; }
}
