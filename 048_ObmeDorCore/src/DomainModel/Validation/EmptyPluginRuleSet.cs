/*
 * A plugin rule set that supplies no rules, so validating it produces nothing.
 */
using System;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Validation
{
    public class EmptyPluginRuleSet : IPluginRuleSet
    {
        public IEnumerable<IPluginValidationRule> Rules => Array.Empty<IPluginValidationRule>();
    }
}
