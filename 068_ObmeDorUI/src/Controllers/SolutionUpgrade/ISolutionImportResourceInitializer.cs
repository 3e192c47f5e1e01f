/*
 * Asynchronously configures the resources imported into a folder for a given organization id.
 */
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public interface ISolutionImportResourceInitializer
    {
        Task ConfigureImportedResources(Folder folder, OrganizationId organizationId);
    }
}
