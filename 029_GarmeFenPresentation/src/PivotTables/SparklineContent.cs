using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace GarmeFen.Presentation.PivotTables
{
    /// <summary>
    /// A small line chart of the values (null for a gap); it has no text of its own.
    /// </summary>
    public class SparklineContent : CellContent<IReadOnlyList<double?>>
    {
        public IReadOnlyList<double?> Data => Value;

        [SetsRequiredMembers]
        public SparklineContent(IReadOnlyList<double?> data) : base(data, string.Empty)
        {
        }
    }
}
