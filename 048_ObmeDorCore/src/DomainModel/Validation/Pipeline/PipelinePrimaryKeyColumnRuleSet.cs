/*
 * Builds validation rules that check that the pipeline's other key columns exist, apart from the
 * primary key column being checked. It creates one PipelineKeyColumnExistsValidationRule per key.
 * Each rule gets the table schema and the accumulated schema made from the whole pipeline.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

public class PipelinePrimaryKeyColumnRuleSet
{
    private readonly IAccumulatedSchemaGenerator accumulatedSchemaGenerator;

    public PipelinePrimaryKeyColumnRuleSet(IAccumulatedSchemaGenerator accumulatedSchemaGenerator)
    {
        this.accumulatedSchemaGenerator = accumulatedSchemaGenerator;
    }

    public IEnumerable<IValidationRule> GetRules(
        ValidationContext validationContext,
        IPipeline pipeline,
        IPipelineTableSchema pipelineSchema,
        IColumn primaryKeyColumn)
    {
        // The context is tied to the pipeline's last step and the primary key column. Because this
        // method uses yield, Last runs only when the rules are enumerated, and it throws then if
        // the pipeline has no steps.
        validationContext = validationContext with { Step = pipeline.Steps.Last(), Column = primaryKeyColumn };
        var accumulatedPipelineSchema = accumulatedSchemaGenerator.GenerateAccumulatedPipelineSchema(pipeline);
        // The primary key reference is joined with the additional keys. Any key whose ColumnId
        // matches the checked column is dropped, so the column is never checked against itself.
        var otherKeyReferences = pipeline.Analytics.PrimaryKeyColumnReference
                                    .ToEnumerable()
                                    .Concat(pipeline.Analytics.AdditionalKeys)
                                    .NotNull()
                                    .Where(k => k.ColumnId != validationContext.Column.Id);

        foreach (var keyColumn in otherKeyReferences)
        {
            yield return new PipelineKeyColumnExistsValidationRule(validationContext, pipelineSchema, keyColumn, accumulatedPipelineSchema);
        }
    }
}
