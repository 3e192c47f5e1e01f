/*
 * Settable nullable height and width for a control that can be scaled.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    public interface IScaleable
    {
        double? Height { get; set; }
        double? Width { get; set; }
    }
}
