/*
 * Replaces the column list of a user index on a pipeline. Each view-model column becomes an index
 * column that keeps its own id and points at a column reference. That reference is the schema
 * column with the given column id when the schema has one, or otherwise the reference the index
 * already holds for that index-column id. The work runs inside the validation runner and cannot be
 * reverted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline;

[UsedInTypeScript]
public class IndexUpdateColumnsCommand : ICommand
{
    private readonly IPipeline _pipeline;

    private readonly IValidationRunner _validationRunner;

    public IndexUpdateColumnsCommand(
        IPipeline pipeline,
        IValidationRunner validationRunner)
    {
        _pipeline = pipeline;
        _validationRunner = validationRunner;
    }

    public required PipelineIndexId IndexId { get; set; }

    public required List<PipelineIndexColumnViewModel> Columns { get; set; }

    public void Execute() =>
        _validationRunner.RunAndValidate(UpdateColumns);

    private void UpdateColumns()
    {
        IPipelineTableSchema schema = _pipeline.Schema;

        // Select is deferred, so these lookups, including the fallback into the index's current
        // columns, run only as SetColumns enumerates the sequence.
        IEnumerable<PipelineIndexColumn> pipelineIndexColumns =
            Columns.Select(c =>
            {
                ILocalColumnReference column = GetColumnReference(schema, c);
                return new PipelineIndexColumn(new PipelineIndexColumnId(c.Id), column);
            });

        Index.SetColumns(pipelineIndexColumns);
    }

    private ILocalColumnReference GetColumnReference(
        IPipelineTableSchema schema,
        PipelineIndexColumnViewModel newColumn)
    {
        IColumn? column = schema[new ColumnId(newColumn.ColumnId)];
        if (column is not null)
        {
            return new LocalColumnReference(column);
        }
        else
        {
            // Example: a view model whose column id is not in the schema but whose index-column id
            // is 5 resolves to the column that index column 5 already references.
            return FindExistingColumnReference(newColumn);
        }
    }

    private ILocalColumnReference FindExistingColumnReference(
        PipelineIndexColumnViewModel newColumn)
    {
        // Single throws if the index has no column with this id. A new index column must therefore
        // name a column present in the schema.
        return Index.Columns.Single(e => e.Id.Value == newColumn.Id).Column;
    }

    private IUserPipelineIndex Index =>
        _pipeline.UserIndexes.Single(i => i.Id == IndexId);

    public void Revert()
    {
        throw new NotSupportedException();
    }
}
