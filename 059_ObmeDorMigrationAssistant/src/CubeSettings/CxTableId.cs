/*
 * Immutable schema-and-table pair, with a factory that builds one after stripping dots and square
 * brackets from both parts.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace ObmeDor.MigrationAssistant.CubeSettings;

[DebuggerDisplay("{Schema}.{Table}")]
public record CxTableId(string Schema, string Table)
{
    private static readonly Regex StagingTableSafeRegex = new(@"[\.\[\]]", RegexOptions.Compiled);

    /// <summary>
    /// Replaces every '.', '[' and ']' with '_', so schema "a.b" and table "[t]" become a_b and
    /// _t_.
    /// </summary>
    public static CxTableId CreateSanitized(string schema, string table)
    {
        return new CxTableId(
            StagingTableSafeRegex.Replace(schema, "_"),
            StagingTableSafeRegex.Replace(table, "_")
            );
    }
}
