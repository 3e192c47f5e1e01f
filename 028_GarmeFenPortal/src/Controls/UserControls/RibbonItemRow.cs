/*
 * Which of the two ribbon rows, top or bottom, an item sits in.
 */
namespace GarmeFen.Portal.Controls.UserControls
{
    public enum RibbonItemRow
    {
        Top,
        Bottom
    }
}
