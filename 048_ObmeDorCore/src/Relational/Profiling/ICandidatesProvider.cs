/*
 * Generic source of candidates, exposed as a read-only list of T.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Relational.Profiling
{
    public interface ICandidatesProvider<T>
    {
        IReadOnlyList<T> Candidates { get; }
    }
}
