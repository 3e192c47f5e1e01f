/*
 * Exposes a fixed sequence of cube usage rules through a property, with no context argument.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Validation.Model
{
    public interface ICubeUsageRuleSet
    {
        IEnumerable<IValidationRule> Rules { get; }
    }
}
