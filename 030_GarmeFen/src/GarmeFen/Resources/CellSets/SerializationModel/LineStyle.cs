/*
 * Line dash patterns; Solid is the zero value, so an unset style draws a solid line.
 */
namespace GarmeFen.Resources.CellSets.SerializationModel
{
    public enum LineStyle
    {
        Solid, Dot, Dash, DashDot, LongDash, LongDashDot, LongDashDotDot
    }
}
