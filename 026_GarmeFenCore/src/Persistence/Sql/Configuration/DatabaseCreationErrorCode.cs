/*
 * Named error codes with fixed numeric values, so a raw error number casts to a member.
 */
namespace GarmeFen.Core.Persistence.Sql.Configuration
{
    public enum DatabaseCreationErrorCode
    {
        PermissionDeniedOnObject = 229,
        InsufficientDiskSpace = 5149
    }
}
