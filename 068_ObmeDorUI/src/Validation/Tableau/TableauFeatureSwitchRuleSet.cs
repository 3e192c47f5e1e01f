/*
 * Wraps a Tableau usage rule set behind a feature switch. When ModellerCoreSwitch.Tableau is off,
 * no rules are returned; when it is on, the inner set's rules pass through. The switch is checked
 * on every read of Rules.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;

namespace ObmeDor.UI.Validation.Tableau
{
    public class TableauFeatureSwitchRuleSet : ITableauUsageRuleSet
    {
        private readonly ITableauUsageRuleSet _tableauUsageRuleSet;

        public TableauFeatureSwitchRuleSet(ITableauUsageRuleSet tableauUsageRuleSet)
        {
            _tableauUsageRuleSet = tableauUsageRuleSet;
        }

        public IEnumerable<IValidationRule> Rules => !ModellerCoreSwitch.Tableau.Enabled ? Enumerable.Empty<IValidationRule>() : _tableauUsageRuleSet.Rules;
    }
}
