/*
 * Builds the validation rules for one user index on a pipeline, as a lazy sequence. It first
 * checks that the pipeline is materialized. It then checks that the index has a non-empty name,
 * that the name is unique and that the index has columns, and finally adds two checks for each
 * column. The context is copied with the index set, and copied again for each column, so every
 * rule reports against its own item. Lookups by index name and by column id are built once per
 * call and shared by the rules that need them.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Indexes;

internal class PipelineIndexRulesProvider : IPipelineIndexRulesProvider
{
    public IEnumerable<IValidationRule> GetRules(
        ValidationContext validationContext,
        IPipeline pipeline,
        IPipelineTableSchema pipelineSchema,
        IUserPipelineIndex index)
    {
        validationContext = validationContext with
        {
            PipelineIndex = index,
        };

        // Holds every user index of the pipeline, including this one, so a name used once gives a
        // group of one entry.
        var indexLookup = pipeline.UserIndexes.ToLookup(u => u.Name);

        // Groups the index's own columns by ColumnId, so a column listed twice shows up as a group
        // of two.
        var columnLookup = index.Columns.ToLookup(c => c.Column.ColumnId);

        yield return new PipelineIsMaterializedForIndexesValidationRule(
            validationContext,
            pipeline);

        yield return new PipelineIndexNonEmptyNameRule(
            validationContext,
            index);

        yield return new PipelineIndexUniqueNameRule(
            validationContext,
            indexLookup,
            index);

        yield return new PipelineIndexHasColumnsRule(
            validationContext,
            index);


        // Yields two rules per column, in column order; an index with three columns gives 4 + 3 ×
        // 2 = 10 rules.
        foreach (var column in index.Columns)
        {
            foreach (var rule in ColumnValidationRules(validationContext, pipelineSchema, column, columnLookup, index))
            {
                yield return rule;
            }
        }
    }

    private static IEnumerable<IValidationRule> ColumnValidationRules(
        ValidationContext validationContext,
        IPipelineTableSchema pipelineSchema,
        IPipelineIndexColumn column,
        ILookup<ColumnId, IPipelineIndexColumn> lookup,
        IPipelineIndex index)
    {
        // The with-expression makes a new record, so the index-level context passed in stays
        // unchanged for the next column.
        var columnValidationContext = validationContext with
        {
            PipelineIndexColumn = column,
        };

        yield return new PipelineIndexColumnsUniqueRule(
            columnValidationContext,
            lookup,
            index,
            column);

        yield return new PipelineIndexColumnsExistRule(
            columnValidationContext,
            pipelineSchema,
            index,
            column);
    }
}
