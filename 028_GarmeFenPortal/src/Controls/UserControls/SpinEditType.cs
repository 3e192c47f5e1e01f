/*
 * Whether a spin edit control takes whole numbers or floating-point values.
 */
namespace GarmeFen.Portal.Controls.UserControls
{
    public enum SpinEditType
    {
        Integer,
        Float
    }
}
