/*
 * Marks which side of a query condition is meant, left or right.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.QueryConditionEvents
{
    internal enum QueryConditionSide
    {
        Left,
        Right
    }
}
