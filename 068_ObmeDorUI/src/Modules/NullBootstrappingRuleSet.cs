/*
 * Provides a bootstrapped rule set with no rules. Each read of GenericContext creates a new
 * default ValidationContext.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UI.Modules
{
    public class NullBootstrappingRuleSet : IBootstrappedValidationRules
    {
        public ValidationContext GenericContext => new ValidationContext();
        public IEnumerable<IBootstrappedValidationRule> Rules => Enumerable.Empty<IBootstrappedValidationRule>();
    }
}
