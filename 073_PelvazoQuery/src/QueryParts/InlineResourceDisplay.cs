using System.Xml.Serialization;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// How an inline resource is shown; Default is 0.
    /// </summary>
    public enum InlineResourceDisplay
    {
        Default, StatusIcon, Trend,
        // Read by 028's Web Forms pivot tables and drop handlers; appended.
        Value,
        Gauge,
        KpiGauge,
        KpiStatus,
        InlineStatus
    }
}
