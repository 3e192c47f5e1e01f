using System.Text.RegularExpressions;

namespace ObmeDor.Tableau
{
    /// <summary>
    /// Matches the two-part bracketed schema and table reference form.
    /// </summary>
    internal static class DatasourceTableParser
    {
        /// <summary>
        /// Doubled brackets stay escaped in the captured Schema and Table groups.
        /// </summary>
        internal static Regex schemaAndTableRegex { get; } = new Regex(@"^\[(?<Schema>([^\]]|\]\])*)\]\.\[(?<Table>([^\]]|\]\])*)\]$", RegexOptions.Compiled);

    }
}
