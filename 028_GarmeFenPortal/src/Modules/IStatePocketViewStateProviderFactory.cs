/*
 * Creates a state pocket view state provider over a given view state repository.
 */
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Modules
{
    public interface IStatePocketViewStateProviderFactory
    {
        IStatePocketViewStateProvider Create(IViewStateRepository viewStateRepository);
    }
}
