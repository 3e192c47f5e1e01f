/*
 * Hands out a fixed candidate list given at construction; Candidates returns that same list
 * reference every time, without copying.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Relational.Profiling
{
public class DefaultCandidatesProvider<T> : ICandidatesProvider<T>
{
    private readonly IReadOnlyList<T> _candidates;

    public DefaultCandidatesProvider(IReadOnlyList<T> candidates)
    {
        _candidates = candidates;
    }

    public IReadOnlyList<T> Candidates => _candidates;
}
}
