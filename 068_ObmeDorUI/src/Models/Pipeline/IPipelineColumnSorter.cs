/*
 * Orders a list of columns and pairs each one with a master id. The two overloads accept either
 * the pipeline or its state object, together with the same read-only column list.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Step;

namespace ObmeDor.UI.Models.Pipeline
{
    public interface IPipelineColumnSorter
    {
        IEnumerable<ColumnWithMasterId> Sort(IPipeline pipeline, IReadOnlyList<IColumn> columns);

        IEnumerable<ColumnWithMasterId> Sort(IPipelineState pipeline, IReadOnlyList<IColumn> columns);
    }
}
