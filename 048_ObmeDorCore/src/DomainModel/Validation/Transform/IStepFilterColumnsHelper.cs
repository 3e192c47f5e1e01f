/*
 * From a filter's root clause group, picks out the local columns that the filter restricts to a
 * single value, returned as a read-only list.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    public interface IStepFilterColumnsHelper
    {
        IReadOnlyList<ILocalColumnReference> ColumnsFilteredToSingleValue(
            IMutableClauseGroup<Clause> rootClause);
    }
}
