// A group of elements that share a key and can still be changed (written from its caller, 030's
// HierarchizingAscendancyStrategy, whose level groupings are made from a LINQ grouping or from a key and elements,
// and get nodes inserted later): a list with a key, readable as an IGrouping.
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Collections
{
    public class GroupCollection<TKey, TElement> : List<TElement>, IGrouping<TKey, TElement>
    {
        public GroupCollection(IGrouping<TKey, TElement> grouping) : this(grouping.Key, grouping)
        {
        }

        public GroupCollection(TKey key, IEnumerable<TElement> elements) : base(elements)
        {
            Key = key;
        }

        public TKey Key { get; }
    }
}
