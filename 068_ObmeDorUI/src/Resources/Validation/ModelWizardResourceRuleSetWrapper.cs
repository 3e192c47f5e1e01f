/*
 * Forwards Rules to the wrapped rule set on each read, adding no rule and removing none.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UI.Resources.Validation
{
    public class ModelWizardResourceRuleSetWrapper : IRuleSet
    {
        private IRuleSet innerRuleSet;

        public ModelWizardResourceRuleSetWrapper(IRuleSet innerRuleSet)
        {
            this.innerRuleSet = innerRuleSet;
        }

        public IEnumerable<IValidationRule> Rules
        {
            get { return innerRuleSet.Rules; }
        }
    }
}
