/*
 * Immutable record of a step's id, its pre-calculation and input schemas, and its tokenized SQL
 * statement.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational.Query;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders
{
    public record StepSnapshot(Guid Id, IPipelineTableSchema PreCalculationSchema, IPipelineTableSchema InputSchema, ITokenizedSqlStatement SqlStatement);
}
