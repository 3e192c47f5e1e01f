/*
 * Stores values by cell address, grouping them in lists keyed by the address hash so that
 * addresses with equal hashes share a list. The getter, setter and Remove all find that list first
 * and then compare addresses with Equals.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Pelvazo.Collections;

namespace GarmeFen.Resources.CellSets;

/// <summary>
/// Sequential lookup class implemented as stable, simple and efficient.
/// </summary>
public class CellLookup<T> where T : class
{
    public T? this[CellAddress address]
    {
        get
        {
            var list = _cellsByHash.GetOrDefault(address.GetHashCode());
                
            if (list != null)
            {
                if (list.Count == 1) return list[0].Key.Equals(address) ? list[0].Value : default;

                // When no pair matches, FirstOrDefault yields a default pair whose Value is null.
                return list.FirstOrDefault(c => c.Key.Equals(address)).Value;
            }

            return default;
        }
        [param: DisallowNull]
        set
        {
            var list = _cellsByHash.GetOrCreateNew(address.GetHashCode(), () => new List<KeyValuePair<CellAddress, T>>());
            // Dropping any pair with an equal address first keeps one entry per address, so
            // setting an address twice replaces its value.
            list.RemoveAll(c => c.Key.Equals(address));
            list.Add(new KeyValuePair<CellAddress, T>(address, value));
        }
    }

    public void Remove(CellAddress address)
    {
        var hash = address.GetHashCode();
        var list = _cellsByHash.GetOrDefault(hash);

        if (list != null)
        {
            // When the matching pair is the list's only entry, the whole list is dropped.
            if (list.Count == 1 && list[0].Key.Equals(address)) _cellsByHash.Remove(hash);
            else list.RemoveAll(c => c.Key.Equals(address));
        }
    }

    public void Clear()
    {
        _cellsByHash.Clear();
    }

    private readonly Dictionary<int, List<KeyValuePair<CellAddress, T>>> _cellsByHash = new ();
}
