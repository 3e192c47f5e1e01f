/*
 * Flattens the per-column lookup rules from LookupSettingsRuleSet into one lazy sequence for a
 * lookup transform, in column-settings order. The shared context and pre-transform schema are
 * passed to each call.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class LookupRuleSet
    {
        private readonly LookupSettingsRuleSet _lookupSettingsRuleSet;

        public LookupRuleSet(LookupSettingsRuleSet lookupSettingsRuleSet)
        {
            _lookupSettingsRuleSet = lookupSettingsRuleSet;
        }

        /// <summary>
        /// With no column settings the sequence is empty.
        /// </summary>
        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IHydratedLookupTransformSettings settings, IPipelineTableSchema preTransformSchema) => settings.ColumnSettings.SelectMany(l => _lookupSettingsRuleSet.GetRules(validationContext, l, preTransformSchema));
    }
}
