/*
 * Indexes all sum members by key once, then maps a member's key dependencies to the members
 * themselves.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Dependencies;

namespace ObmeDor.Core.DomainModel.Processing;

public class SumMemberDependenciesProvider : IDependencyProvider<ISumMember>
{
    private readonly Dictionary<MemberKey, ISumMember> _lookup;

    public SumMemberDependenciesProvider(IEnumerable<ISumMember> allItems)
    {
        // ToDictionary throws if two members share a key.
        _lookup = allItems.ToDictionary(i => i.Key);
    }

    public IEnumerable<ISumMember> GetDependencies(ISumMember item)
    {
        // Evaluated lazily, so an unknown key throws KeyNotFoundException only when the result is
        // enumerated.
        return item.KeyDependencies
                   .Select(i => _lookup[i]);
    }
}
