/*
 * Outcome of populating a tree view node, marked for TypeScript under Pelvazo.
 */
using Pelvazo.Attributes;
using Pelvazo.Utilities;

namespace Pelvazo.Web.Core.Controls.TreeViews 
{
    [TypeScriptEnum(Module = "Pelvazo")]
    public enum TreeViewNodePopulationResult
    {
        Success,
        Failure,
        FailureWithMessage
    }
}
