using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Core.Tests;

/// <summary>The rules a test hands the validator, as one rule set.</summary>
internal sealed class RuleSet(params IValidationRule[] rules) : IRuleSet
{
    public IEnumerable<IValidationRule> Rules => rules;
}
