/*
 * Defines the base of a classification condition tree, where Match sends each node to either a
 * group handler or a single-column handler.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;

using System;
using System.Collections.Generic;
using System.Linq;

public abstract record ClassificationClause
{
    public T Match<T>(
        Func<ClassificationClauseGroup, T> group,
        Func<ClassificationColumnClause, T> clause)
    {
        return this switch
        {
            ClassificationClauseGroup g => group(g),
            ClassificationColumnClause c => clause(c),
            _ => throw new ArgumentOutOfRangeException()
        };
    }

    public IEnumerable<ClassificationColumnClause> AllColumnConditions()
    {
        // Recurses through groups in child order, so nested leaves come out depth-first; an empty
        // group yields nothing.
        return this.Match<IEnumerable<ClassificationColumnClause>>(
            group => group.Children.SelectMany(c => c.AllColumnConditions()),
            column => new[] { column });
    }
}
