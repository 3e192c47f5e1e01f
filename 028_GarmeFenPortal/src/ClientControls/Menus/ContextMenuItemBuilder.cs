using System;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.ClientControls.Menus
{
    /// <summary>
    /// Builds one context-menu entry: the option type it stands for (Name), its text, place in the
    /// menu and tooltip; ParameterValue travels to the handler as the item's Value; idSuffix tells
    /// apart entries of the same type (one per slicer type, ...); an image and a disabled state are
    /// optional (a disabled entry stays visible, its tooltip saying why). Shown in context menus only.
    /// </summary>
    public static class ContextMenuItemBuilder
    {
        public static PelvazoOptionItem BuildOptionItem(EventHandlerLocation handledOn, Type name, string label, int sortOrder,
            string tooltip = null, string ParameterValue = null, string idSuffix = null, ContentPath image = null, bool enabled = true)
        {
            return new PelvazoOptionItem(handledOn)
            {
                Name = name,
                Text = label,
                SortOrder = sortOrder,
                ToolTip = tooltip,
                Value = ParameterValue,
                IdSuffix = idSuffix,
                ImageContentPath = image,
                Enabled = enabled,
                DisplayTargets = OptionDisplayTargets.ContextMenu,
            };
        }
    }
}
