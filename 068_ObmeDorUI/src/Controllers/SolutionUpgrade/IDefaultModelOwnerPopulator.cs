/*
 * Adds partners to a model resource and reports the outcome as a boolean.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public interface IDefaultModelOwnerPopulator
    {
        bool AddPartners(ModelResource modelResource);
    }
}
