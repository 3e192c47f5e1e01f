using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad.Auto;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
    /// <summary>
    /// Encapsulates the <see cref="AutoSourceLoadRuleSet"/> class.
    /// </summary>
    [SingleInstance]
    public class AutoSourceLoadRuleSet
    {
        /// <summary>
        /// Gets the rules.
        /// </summary>
        /// <param name="validationContext">The validation context.</param>
        /// <param name="settings">The auto load settings.</param>
        /// <param name="sourceSchema">The contextual source table schema.</param>
        /// <param name="stagingSchema">The contextual staging table schema.</param>
        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, AutoLoadSettings settings, IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema)
        {
            // Created and modified columns each get exists, selected and data type checks in the
            // same order. Each check gives null when its column name is empty, so an unset column
            // raises nothing.
            yield return new AutoSourceLoadCreatedDateColumnExistsInSourceValidationRule(validationContext, sourceSchema, settings);
            yield return new AutoSourceLoadCreatedDateColumnIsSelectedValidationRule(validationContext, sourceSchema, stagingSchema, settings);
            yield return new AutoSourceLoadCreatedDateColumnIsValidDataTypeValidationRule(validationContext, stagingSchema, settings);

            yield return new AutoSourceLoadModifiedDateColumnExistsInSourceValidationRule(validationContext, sourceSchema, settings);
            yield return new AutoSourceLoadModifiedDateColumnIsSelectedValidationRule(validationContext, sourceSchema, stagingSchema, settings);
            yield return new AutoSourceLoadModifiedDateColumnIsValidDataTypeValidationRule(validationContext, stagingSchema, settings);
        }
    }
}
