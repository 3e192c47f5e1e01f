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

        /// <summary>
        /// "[dbo].[Sales]" gives table Sales of schema dbo, with doubled brackets undone; any
        /// other form (custom SQL, a bare name) gives None.
        /// </summary>
        internal static Microsoft.FSharp.Core.FSharpOption<DatasourceTable> parse(string relation)
        {
            var match = relation == null ? null : schemaAndTableRegex.Match(relation);
            if (match == null || !match.Success)
                return null;
            return Microsoft.FSharp.Core.FSharpOption<DatasourceTable>.Some(new DatasourceTable(match.Groups["Schema"].Value.Replace("]]", "]"), match.Groups["Table"].Value.Replace("]]", "]")));
        }

    }
}
