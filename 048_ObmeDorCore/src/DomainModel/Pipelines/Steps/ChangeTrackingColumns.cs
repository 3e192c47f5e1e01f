/*
 * Groups the key, tracked and compensating column lists that change tracking merges.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

public record ChangeTrackingColumns(
    IReadOnlyList<IColumn> Keys,
    IReadOnlyList<IColumn> Tracked,
    IReadOnlyList<IColumn> Compensating);
