/*
 * Holds chart axes indexed by their Id Guid; adding two axes with one Id throws.
 */
using System;
using System.Collections.ObjectModel;
using Pelvazo.Mdx;

namespace GarmeFen.Resources.Charts
{
    public class ChartAxisCollection : KeyedCollection<Guid, ChartAxis>
    {
        protected override Guid GetKeyForItem(ChartAxis item) => item.Id;
    }
}
