/*
 * Declares a source of descriptions for scripted tooltips.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Tooltips
{
    [RegisterAllImplementations]
    public interface ITooltipProvider
    {
        IEnumerable<TooltipInfo> ScriptedTooltips { get; }
    }
}
