/*
 * Declares a void operation over an existing Folder, a new Folder and a ModelResource.
 */
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

public interface ISolutionUpgradeRoleOverrider
{
    void OverwriteRoles(Folder existingFolder, Folder newFolder, ModelResource newModel);
}
