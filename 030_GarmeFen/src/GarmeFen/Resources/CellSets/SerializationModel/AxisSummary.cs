/*
 * Kind of summary shown on an axis. Average is the zero value, so an unset summary reads as
 * Average, not Total.
 */
using System.ComponentModel;

namespace GarmeFen.Resources.CellSets.SerializationModel
{
    [Description("Subtotals is for totals within groups")]
    public enum AxisSummary
    {
        Average, Maximum, Minimum, Total, Subtotals
    }
}
