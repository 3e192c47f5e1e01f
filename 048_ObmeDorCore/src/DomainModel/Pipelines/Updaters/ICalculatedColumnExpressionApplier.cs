/*
 * Declares an asynchronous, cancellable operation that applies a calculated column's expression,
 * located by step Guid and ColumnId.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface ICalculatedColumnExpressionApplier
{
    Task Apply(IPipeline pipeline, Guid stepId, ColumnId columnId, CancellationToken cancellationToken);
}
