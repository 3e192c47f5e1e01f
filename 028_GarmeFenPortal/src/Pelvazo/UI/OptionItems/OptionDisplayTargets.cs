/*
 * Bit flags naming where an option appears. The values combine, so Ribbon with ContextMenu is 2 +
 * 8 = 10, and None (0) means no target.
 */
using System;
using Pelvazo.Attributes;

namespace Pelvazo.UI.OptionItems
{
    [Flags]
    [JavaScriptEnum("Pelvazo.RibbonItems")]
    public enum OptionDisplayTargets
    {
        None = 0,
        Jewel = 1,
        Ribbon = 2,
        QuickAccess = 4,
        ContextMenu = 8,
        Help = 16,
        Viewer = 32
    }
}
