/*
 * Wraps a string-keyed dictionary of client tooltip view models, keeping the passed dictionary
 * itself behind a property with no setter.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    public class TooltipCollectionViewModel
    {
        public TooltipCollectionViewModel(Dictionary<string, ClientTooltipViewModel> tooltips)
        {
            Tooltips = tooltips;
        }

        public Dictionary<string, ClientTooltipViewModel> Tooltips { get; }
    }
}
