/*
 * Exposes a possibly null list of key column ids and a per-column key test.
 */
using JetBrains.Annotations;

using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines
{
using System.Collections.Generic;

using ObmeDor.SqlGraph.DataTypes;

public interface IKeys
{
    [CanBeNull]
    IReadOnlyList<ColumnId> Keys { get; }

    bool IsKey(ColumnId columnId);
}
}
