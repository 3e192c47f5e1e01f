/*
 * Returns a ModelResource for the given resource properties, typed as non-nullable.
 */
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public interface IClosestModelResourceProvider
    {
        ModelResource Get(ResourceProperties resourceProperties);
    }
}
