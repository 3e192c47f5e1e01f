/*
 * Bit flags for optional KPI parts; each named part is one bit, and All is 0x1+0x2+0x4+0x8+0x10 =
 * 0x1F.
 */
using System;

namespace GarmeFen.Resources.Query.DomGenerators.KPI
{
    [Flags]
    public enum KpiComponents
    {
        None = 0x0,
        Previous = 0x1,
        Trend = 0x2,
        History = 0x4,
        Variance = 0x8,
        IsScorecard = 0x10,
        All = Previous | Trend | History | Variance | IsScorecard
    }
}
