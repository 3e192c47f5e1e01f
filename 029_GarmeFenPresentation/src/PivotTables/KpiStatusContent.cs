/*
 * Cell content for a KPI status, holding the status's integer code as the value and that number as
 * plain text.
 */
using System.Diagnostics.CodeAnalysis;
using Pelvazo.Text;

namespace GarmeFen.Presentation.PivotTables
{
    public class KpiStatusContent : CellContent<int>
    {
        public KpiStatus Status { get; }

        [SetsRequiredMembers]
        public KpiStatusContent(KpiStatus status) : base((int)status, ((int)status).ToPlainString())
        {
            Status = status;
        }
    }
}
