/*
 * Reads the server's comma-separated list of supported compatibility levels as integers.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AnalysisServices.Tabular;

namespace ObmeDor.Ssas.Tabular
{
    public static class TabularServerExtensions
    {
        /// <summary>The compatibility levels the server lists as supported (a comma-separated property).</summary>
        public static IEnumerable<int> GetSupportedCompatibilityLevels(this Server server)
        {
            // A null property gives an empty list, and entries that are not numbers are skipped:
            // "1200, 1400,x" gives 1200 and 1400.
            return (server.SupportedCompatibilityLevels ?? string.Empty)
                .Split(',')
                .Select(l => int.TryParse(l.Trim(), out var level) ? level : (int?)null)
                .Where(l => l.HasValue)
                .Select(l => l.Value)
                .ToList();
        }
    }
}
