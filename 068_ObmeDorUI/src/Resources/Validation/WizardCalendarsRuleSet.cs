/*
 * Provides validation rules for a date pipeline's loader by delegating to the from-date settings
 * loader rule set.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Loader;

namespace ObmeDor.UI.Resources.Validation
{
    public class WizardCalendarsRuleSet : IRuleSet
    {
        private IPipeline<IFromDateSettingsLoader> datePipeline;
        private IFromDateSettingsLoaderRuleSet fromDateSettingsLoaderRuleSet;

        public WizardCalendarsRuleSet(IPipeline<IFromDateSettingsLoader> datePipeline,
                                      IFromDateSettingsLoaderRuleSet fromDateSettingsLoaderRuleSet)
        {
            this.datePipeline = datePipeline;
            this.fromDateSettingsLoaderRuleSet = fromDateSettingsLoaderRuleSet;
        }

        public IEnumerable<IValidationRule> Rules
        {
            get
            {
                // The pipeline's Loader is read on each access, so a loader replaced after
                // construction is the one validated. The same loader serves as the context's
                // loader and as the rule target.
                return fromDateSettingsLoaderRuleSet.GetRules(new ValidationContext {Loader = datePipeline.Loader}, datePipeline.Loader);
            }
        }
    }
}
