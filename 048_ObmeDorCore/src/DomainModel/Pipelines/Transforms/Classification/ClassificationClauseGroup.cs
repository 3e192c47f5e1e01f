/*
 * Inner node of a classification tree: child clauses, possibly nested groups, joined under one
 * logical operator.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;

using System.Collections.Generic;

using ObmeDor.Core.DomainModel.Pipelines.Filter;

public record ClassificationClauseGroup(IReadOnlyList<ClassificationClause> Children, LogicalOperator LogicalOperator) : ClassificationClause
{
}
