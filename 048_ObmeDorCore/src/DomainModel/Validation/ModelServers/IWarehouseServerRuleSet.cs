using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Warehouse;

namespace ObmeDor.Core.DomainModel.Validation.ModelServers
{
    /// <summary>
    /// Exposes the validation rules for the warehouse server as a fixed set.
    /// </summary>
    public interface IWarehouseServerRuleSet
    {
        IEnumerable<IValidationRule> Rules { get; }
    }
}
