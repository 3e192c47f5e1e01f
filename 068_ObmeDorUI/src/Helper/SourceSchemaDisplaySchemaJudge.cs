using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core;

namespace ObmeDor.UI.Helper;

public class SourceSchemaDisplaySchemaJudge
{
    /// <summary>
    /// True only when more than one distinct schema other than "Pelvazo" appears; a single schema,
    /// or none at all, keeps names unqualified.
    /// </summary>
    public bool ShouldDisplaySchema(ISourceTables sourceTables)
    {
        // Distinct runs before the filter, so repeated ids from the same schema count once, and
        // "Pelvazo" never makes the count go above one.
        return sourceTables.TableIds
                           .Select(t => t.Schema)
                           .Distinct()
                           .Where(s => s != "Pelvazo")
                           .CountExceeds(1);
    }
}
