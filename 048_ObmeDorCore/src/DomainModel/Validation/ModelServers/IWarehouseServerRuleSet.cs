/*
 * Exposes warehouse-server validation rules as a property that needs no server or context
 * argument.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Validation.ModelServers
{
    public interface IWarehouseServerRuleSet
    {
        IEnumerable<IValidationRule> Rules { get; }
    }
}
