/*
 * Produces the rules for one input column of a step: the warnings for a removed warehouse
 * modified-time column and a removed created-time column. The set holds the shared
 * incremental-load services and hands them to each rule. GetRules is an iterator, so rules are
 * built only as the caller enumerates them.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.StepColumn
{
    internal class StepInColumnRuleSet
    {
        private readonly IIncrementalTimestampColumnsRequired incrementalTimestampColumnsRequired;
        private readonly IDerivedIncrementalLoadTypeConfiguration derivedIncrementalLoadTypeConfiguration;

        public StepInColumnRuleSet(IIncrementalTimestampColumnsRequired incrementalTimestampColumnsRequired, IDerivedIncrementalLoadTypeConfiguration derivedIncrementalLoadTypeConfiguration)
        {
            this.incrementalTimestampColumnsRequired = incrementalTimestampColumnsRequired;
            this.derivedIncrementalLoadTypeConfiguration = derivedIncrementalLoadTypeConfiguration;
        }

        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IColumn column, IPipelineTableSchema stepSchema)
        {
            // The with expression makes a copy with Column set, so the caller's context is left
            // unchanged and each rule sees this column.
            validationContext = validationContext with{ Column = column };

            yield return new WarehouseTimestampColumnRemovedValidationRule(validationContext, stepSchema, incrementalTimestampColumnsRequired);
            yield return new WarehouseCreatedTimeColumnRemovedValidationRule(validationContext, stepSchema, derivedIncrementalLoadTypeConfiguration, incrementalTimestampColumnsRequired);
        }
    }
}
