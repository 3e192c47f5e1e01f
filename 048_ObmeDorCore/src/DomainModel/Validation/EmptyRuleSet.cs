/*
 * A rule set with no rules, returning the shared empty array.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Validation
{
    public class EmptyRuleSet : IRuleSet
    {
        public IEnumerable<IValidationRule> Rules => System.Array.Empty<IValidationRule>();
    }
}
