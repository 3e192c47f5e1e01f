/*
 * Lets code create a color button without markup. It loads the ColorButton user control, gives it
 * a theme manager, empty selected and default colors and the page-wide selector name, and adds it
 * as its only child.
 */
using System.Web.UI;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Portal.Controls.UserControls.ColorPicker
{
    public class DynamicColorButton : UserControl
    {
        public ColorButton ColorButton { get; set; }

        public DynamicColorButton(IThemeManager themeManager) : this(themeManager, string.Empty, string.Empty)
        {}

        private DynamicColorButton(IThemeManager themeManager, string selectedColor, string defaultColor)
        {
            // Loading through the .ascx path wires up the markup-declared preview and hidden
            // field; the SelectedColor setter writes to ColorField, so it needs that field to
            // exist.
            ColorButton = (ColorButton) LoadControl("~/Controls/UserControls/ColorPicker/ColorButton.ascx");
            ColorButton.SelectedColor = selectedColor;
            ColorButton.DefaultColor = defaultColor;
            ColorButton.ThemeManager = themeManager;
            ColorButton.ColorSelectorClientObjectName = PortalBody.GlobalColorPickerClientName;
            Controls.Add(ColorButton);
        }
    }
}
