/*
 * Asynchronously updates the models belonging to a given Organization.
 */
using System.Threading.Tasks;
using GarmeFen.Core.Security;

namespace ObmeDor.UI.ModelUpdate
{
    public interface IOrganizationModelUpdater
    {
        Task UpdateOrganizationModels(Organization organization);
    }
}
