/*
 * Exposes a sequence of option items for a consumer to enumerate.
 */
using System.Collections.Generic;

namespace Pelvazo.UI.OptionItems
{
    public interface IOptionProvider
    {
        IEnumerable<PelvazoOptionItemBase> Items { get; }
    }
}
