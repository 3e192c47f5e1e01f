/*
 * Pane technologies with fixed numbers; None is zero, the default for an unset value.
 */
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core
{
    [TypeScriptEnum("Pelvazo")]
    public enum PaneType
    {
        None            = 0,
        WebForms        = 1,
        Angular         = 2,
        React           = 3
    }
}
