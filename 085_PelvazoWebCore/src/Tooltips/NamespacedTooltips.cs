/*
 * Pairs a tooltip namespace with its tooltips keyed by name. TooltipsClientObjectBuilder creates
 * one of these for each scripted tooltip entry.
 */
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Tooltips
{
    public class NamespacedTooltips
    {
        public NamespacedTooltips(string tooltipNamespace, IReadOnlyDictionary<string, ClientTooltip> tooltips)
        {
            TooltipNamespace = tooltipNamespace;
            Tooltips = tooltips;
        }

        public string TooltipNamespace { get; private set; }
        public IReadOnlyDictionary<string, ClientTooltip> Tooltips { get; private set; }
    }
}
