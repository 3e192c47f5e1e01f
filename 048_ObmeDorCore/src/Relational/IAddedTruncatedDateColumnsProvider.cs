/*
 * Exposes the ids of added truncated date columns as a read-only list.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Relational
{
    public interface IAddedTruncatedDateColumnsProvider
    {
        IReadOnlyList<ColumnId> AddedTruncatedDateColumns { get; }
    }
}
