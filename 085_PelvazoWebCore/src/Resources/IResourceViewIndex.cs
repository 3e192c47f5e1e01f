/*
 * Declares a read-only index of resource views by string key. The indexer's getter is marked
 * NotNull, and ContainsKey lets callers test a key before indexing.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Resources
{
    public interface IResourceViewIndex
    {
        IEnumerable<IResourceView> Values { get; }

        IResourceView this[string key] { [NotNull] get; }

        bool ContainsKey(string key);
    }
}
