/*
 * Extracts the column name from a "Cannot insert the value NULL into column 'X', table" message,
 * giving X, or null when the message has any other shape.
 */
using System.Text.RegularExpressions;

namespace ObmeDor.Core.DomainModel.Processing;

public static class NullValueInNonNullColumnExceptionExtension
{
    public static string? GetColumnName(string message)
    {
        var match = ColumnNameMatcher.Match(message);
        if (!match.Success)
            return null;
        return match.Groups["column"].Value;
    }

    private static readonly Regex ColumnNameMatcher = new Regex("^Cannot insert the value NULL into column '(?<column>.*)', table");
}
