/*
 * Builds the validation rules for a time zone conversion. Three input-column rules always come
 * first, then rules for the source time zone, then rules for the target time zone, chosen by the
 * form each time zone id takes. A parameter gets existence, data-type and is-a-time-zone checks, a
 * literal time zone gets a supported check, and a source given as a column gets no zone rules. The
 * injected time zone provider goes to each rule that checks a zone.
 */
using System.Collections.Generic;
using GarmeFen.Core;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Validation.Transform.Calculation;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class TimeZoneConversionSettingsRuleSet : ITimeZoneConversionSettingsRuleSet
    {
        private readonly ITimeZoneProvider timeZones;

        public TimeZoneConversionSettingsRuleSet(ITimeZoneProvider timeZones)
        {
            this.timeZones = timeZones;
        }

        /// <summary>
        /// As an iterator, this produces rules in input-column, source and target order only as the
        /// caller enumerates.
        /// </summary>
        public IEnumerable<IValidationRule> GetRules(
            IHydratedTimeZoneConversionSettings settings,
            IParameterResolver parameterResolver,
            IValidationContext validationContext,
            IPipelineTableSchema preTransformSchema)
        {
            yield return new TimeZoneConversionHasInputColumnValidationRule(validationContext, settings);
            yield return new TimeZoneConversionInputColumnExistsValidationRule(validationContext, settings, preTransformSchema);
            yield return new TimeZoneConversionInputColumnHasValidDataTypeValidationRule(validationContext, settings, preTransformSchema);

            // Source and target use separate validation codes, so each message tells which side
            // failed.
            foreach (IValidationRule rule in this.GetSourceTimeZoneRules(settings, parameterResolver, validationContext))
            {
                yield return rule;
            }

            foreach (IValidationRule rule in this.GetTargetTimeZoneRules(settings, parameterResolver, validationContext))
            {
                yield return rule;
            }
        }

        /// <summary>
        /// SourceTimeZoneId is matched over three cases: column, parameter and time zone. The
        /// column case returns an empty array, so no zone checks are added for it.
        /// </summary>
        private IEnumerable<IValidationRule> GetSourceTimeZoneRules(
            IHydratedTimeZoneConversionSettings settings,
            IParameterResolver parameterResolver,
            IValidationContext validationContext)
        {
            // For example, a parameter source yields three rules, and with a fixed target time
            // zone the whole set is 3 + 3 + 1 = 7 rules.
            return settings.SourceTimeZoneId.Match(
                column => new IValidationRule[] { },
                parameter => new IValidationRule[]
                {
                    new CalculationParameterExistsValidationRule(validationContext, parameterResolver, ValidationCode.TimeZoneConversionSourceTimeZoneParameterMissing, parameter),
                    new TimeZoneConversionParameterHasValidDataTypeValidationRule(validationContext, parameterResolver, ValidationCode.TimeZoneConversionSourceTimeZoneParameterInvalidDataType, parameter),
                    new TimeZoneConversionParameterIsATimeZoneValidationRule(validationContext, parameterResolver, ValidationCode.TimeZoneConversionSourceTimeZoneParameterNotATimeZone, parameter, this.timeZones)
                },
                timeZone => new IValidationRule[]
                {
                    new TimeZoneConversionTimeZoneSupportedValidationRule(validationContext, ValidationCode.TimeZoneConversionSourceTimeZoneNotSupported, timeZone, this.timeZones)
                });
        }

        /// <summary>
        /// TargetTimeZoneId is matched over two cases, parameter and time zone. Each mirrors the
        /// source case but uses target codes.
        /// </summary>
        private IEnumerable<IValidationRule> GetTargetTimeZoneRules(
            IHydratedTimeZoneConversionSettings settings,
            IParameterResolver parameterResolver,
            IValidationContext validationContext)
        {
            return settings.TargetTimeZoneId.Match(
                parameter => new IValidationRule[]
                {
                    new CalculationParameterExistsValidationRule(validationContext, parameterResolver, ValidationCode.TimeZoneConversionTargetTimeZoneParameterMissing, parameter),
                    new TimeZoneConversionParameterHasValidDataTypeValidationRule(validationContext, parameterResolver, ValidationCode.TimeZoneConversionTargetTimeZoneParameterInvalidDataType, parameter),
                    new TimeZoneConversionParameterIsATimeZoneValidationRule(validationContext, parameterResolver, ValidationCode.TimeZoneConversionTargetTimeZoneParameterNotATimeZone, parameter, this.timeZones)
                },
                timeZone => new IValidationRule[]
                {
                    new TimeZoneConversionTimeZoneSupportedValidationRule(validationContext, ValidationCode.TimeZoneConversionTargetTimeZoneNotSupported, timeZone, this.timeZones),
                });
        }
    }
}
