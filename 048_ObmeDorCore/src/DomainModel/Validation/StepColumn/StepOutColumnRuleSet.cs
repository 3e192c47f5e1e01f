/*
 * Produces the rules for one output column of a step. They check for a non-empty display name, a
 * display name unique within the step schema, and the column's presence in actualInputSchema.
 * Picklist-typed columns also get the reference-exists and kind-in-sync checks, which share the
 * reference factory held here.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.StepColumn
{
    internal class StepOutColumnRuleSet
    {
        private IPipelineReferenceFactory pipelineReferenceFactory;

        public StepOutColumnRuleSet(IPipelineReferenceFactory pipelineReferenceFactory)
        {
            this.pipelineReferenceFactory = pipelineReferenceFactory;
        }

        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IColumn column, IPipelineTableSchema stepSchema, IPipelineTableSchema actualInputSchema)
        {
            // A copy of the context with this column, so the caller's instance is not modified.
            validationContext = validationContext with {Column = column};

            yield return new ColumnDisplayNameNotEmptyValidationRule(validationContext);
            yield return new DuplicateColumnDisplayNameValidationRule(validationContext, stepSchema);
            yield return new UnmappedInputColumnValidationRule(validationContext, actualInputSchema);

            // Only picklist data types add the two extra rules, and both receive the display name
            // for their messages.
            if (column.DataType is PicklistDataType dataType)
            {
                yield return new PicklistDataTypeReferenceExistsValidationRule(validationContext, pipelineReferenceFactory, dataType, column.Name.Display.Value);
                yield return new PicklistDataTypeKindIsInSyncValidationRule(validationContext, pipelineReferenceFactory, dataType, column.Name.Display.Value);
            }
        }
    }
}
