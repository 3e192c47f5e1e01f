/*
 * Creates model role summary view models from a read-only list of resource properties.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Models.Security
{
    public interface IModelRoleSummaryViewModelsFactory
    {
        IEnumerable<ModelRoleSummaryViewModel> Create(IReadOnlyList<ResourceProperties> resourceProperties);
    }
}
