/*
 * Picks the mapped or unmapped variants of the database-name uniqueness and validity rules for a
 * transform output column. The choice depends on whether the last output schema holds the column's
 * id. The two variants run the same checks and differ only in their codes.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation.Step;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.StepColumn
{
    internal class TransformOutColumnRuleSet
    {
        private readonly IModelConnectionProvider modelConnectionProvider;

        public TransformOutColumnRuleSet(IModelConnectionProvider modelConnectionProvider)
        {
            this.modelConnectionProvider = modelConnectionProvider;
        }

        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IColumn column, IReadOnlyList<IPipelineTableSchema> outSchemas, ISchemaColumnNameLookup columnNameLookup)
        {
            validationContext = validationContext with {Column = column};

            // outSchemas must not be empty, because Last throws on an empty list. A null result
            // from the id indexer means the column is absent from the final schema.
            if (outSchemas.Last()[validationContext.Column.Id] == null)
            {
                yield return new UnmappedColumnDatabaseNameIsUniqueValidationRule(validationContext, outSchemas, columnNameLookup);
                yield return new UnmappedColumnDatabaseNameValidationRule(validationContext, modelConnectionProvider);
                // Stops here so the mapped variants are not yielded as well.
                yield break;
            }

            yield return new MappedColumnDatabaseNameIsUniqueValidationRule(validationContext, outSchemas, columnNameLookup);
            yield return new MappedColumnDatabaseNameValidationRule(validationContext, modelConnectionProvider);
        }
    }
}
