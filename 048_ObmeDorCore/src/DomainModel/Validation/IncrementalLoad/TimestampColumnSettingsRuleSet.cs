/*
 * Builds the validation rules for incremental timestamp column settings. It picks one of two sets,
 * depending on whether the settings are overridden or inherited. Overridden settings get four
 * rules, all at Error, including a check that the column exists in the source. Inherited settings
 * get three rules at Warning, without that source check. Both methods are iterators, so each
 * enumeration builds fresh rules, one at a time as the caller asks for them.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
    /// <summary>
    /// Registered as one shared instance, which this class allows because it has no fields.
    /// </summary>
    [SingleInstance]
    public class TimestampColumnSettingsRuleSet
    {
        public IEnumerable<IValidationRule> GetRulesForOverrideSettings(
            ValidationContext validationContext,
            IncrementalLoadTimestampColumnSettings settings,
            IPipelineTableSchema sourceSchema,
            IPipelineTableSchema stagingSchema,
            IReadOnlyList<ColumnId> keys)
        {
            // Only overridden settings are checked against the source schema.
            yield return new TimestampColumnExistsInSourceValidationRule(validationContext, sourceSchema, settings, Severity.Error);
            yield return new TimestampColumnIsSelectedValidationRule(validationContext, sourceSchema, stagingSchema, settings, Severity.Error);
            yield return new StagingKeyDefinedWhenIncrementalValidationRule(validationContext, keys, Severity.Error);
            yield return new TimestampColumnIsValidDataTypeValidationRule(validationContext, stagingSchema, settings, Severity.Error);
        }

        public IEnumerable<IValidationRule> GetRulesForInheritedSettings(
            ValidationContext validationContext,
            IncrementalLoadTimestampColumnSettings settings,
            IPipelineTableSchema sourceSchema,
            IPipelineTableSchema stagingSchema,
            IReadOnlyList<ColumnId> keys)
        {
            // Inherited settings get the same checks as overridden ones, minus the source check,
            // downgraded to warnings.
            yield return new TimestampColumnIsSelectedValidationRule(validationContext, sourceSchema, stagingSchema, settings, Severity.Warning);
            yield return new StagingKeyDefinedWhenIncrementalValidationRule(validationContext, keys, Severity.Warning);
            yield return new TimestampColumnIsValidDataTypeValidationRule(validationContext, stagingSchema, settings, Severity.Warning);
        }
    }
}
