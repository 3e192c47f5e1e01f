namespace ObmeDor.Core.Security;

/// <summary>
/// What a resolved role may see of one model table: all of it, none of it, or the rows a DAX
/// filter expression lets through.
/// </summary>
public record PelvazoTablePermission(string TableName, bool AllowAccess, string? DaxFilterExpression)
{
    public static PelvazoTablePermission Allow(string tableName) => new(tableName, true, null);

    public static PelvazoTablePermission Deny(string tableName) => new(tableName, false, null);

    public static PelvazoTablePermission WithFilter(string tableName, string daxFilterExpression) => new(tableName, true, daxFilterExpression);
}
