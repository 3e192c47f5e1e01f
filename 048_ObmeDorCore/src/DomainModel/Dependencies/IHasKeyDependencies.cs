/*
 * Exposes an item's own key and the keys it depends on.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Dependencies;

public interface IHasKeyDependencies<TKey>
{
   TKey Key { get; }

   IEnumerable<TKey> Dependencies { get; }
}
