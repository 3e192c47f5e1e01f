/*
 * Yields the validation rules that check one given cube server.
 */
using System.Collections.Generic;
using ObmeDor.Core.Analytics;

namespace ObmeDor.Core.DomainModel.Validation.ModelServers
{
    public interface ICubeServerRuleSet
    {
        IEnumerable<IValidationRule> Rules(ICubeServer cubeServer);
    }
}
