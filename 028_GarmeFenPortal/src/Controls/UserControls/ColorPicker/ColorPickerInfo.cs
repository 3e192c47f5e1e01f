using System;
using System.Collections.Generic;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Portal.Controls.UserControls.ColorPicker
{
    [Serializable]
    public class ColorPickerInfo
    {
        // For generating the swatch colors.
        public IEnumerable<ComponentValueInfo> SwatchColors;
        // For the 'Default' button - need to know if there is one, what it is called,
        // and what the color is.
        public ComponentValueInfo DefaultColor;
        // For the 'More Colors' button.  Need to identify if it is an existing
        // selection, what index it is in the selector array, and set the custom color
        // to that if it is active.  Could also be a default option.
        public ComponentValueInfo SelectedColor;
    }
}
