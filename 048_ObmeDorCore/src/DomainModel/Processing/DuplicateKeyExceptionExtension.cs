/*
 * Finds a duplicate key value, preferring the one stored on the exception over parsing the
 * message.
 */
using System.Text.RegularExpressions;

namespace ObmeDor.Core.DomainModel.Processing;

public static class DuplicateKeyExceptionExtension
{
    /// <summary>
    /// Multiline lets $ match at any line end, and greedy .* runs from the first "(" on that line.
    /// So "Key (id)=(5)." captures "id)=(5".
    /// </summary>
    private static readonly Regex DuplicateValueMatcher = new(@"\((.*)\)\.$", RegexOptions.Multiline);

    public static string GetDuplicateValue(this DuplicateKeyException ex)
    {
        return ex.DuplicateValue ?? GetDuplicateValue(ex.Message);
    }

    public static string GetDuplicateValue(string message)
    {
        var match = DuplicateValueMatcher.Match(message);
        return match.Success ? match.Groups[1].Value : null;
    }
}
