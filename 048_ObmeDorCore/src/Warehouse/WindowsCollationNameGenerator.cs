/*
 * Builds a collation name by adding a suffix for the sort method to the fixed Latin1_General_100_
 * prefix.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Warehouse
{
    public class WindowsCollationNameGenerator : ICollationNameGenerator
    {
        public string GenerateName(Collation collation)
        {
            return "Latin1_General_100_" + SortName(collation);
        }

        private static string SortName(Collation collation)
        {
            // A binary sort gives Latin1_General_100_BIN2; a dictionary sort that is
            // case-sensitive but accent-insensitive gives Latin1_General_100_CS_AI.
            return collation.SortMethod.Match(
                binary => "BIN2",
                dictionary => (dictionary.CaseSensitive ? "CS" : "CI") + "_" + (dictionary.AccentSensitive ? "AS" : "AI")
            );
        }
    }
}
