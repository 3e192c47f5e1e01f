/*
 * Replaces the roles of a newly deployed solution with copies of the existing solution's roles.
 * Every ModelRoleResource under the new folder is deleted first. Each role under the existing
 * folder is then cloned and saved beneath the new model's child folder that has the default roles
 * folder name, or beneath the model itself when no such folder exists.
 */
using System.Collections.Generic;
using System.Linq;
using Serilog;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Helper.Security;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

public class SolutionUpgradeRoleOverrider(IInsecureResourceService insecureResourceService,
    IResourceRepository resourceRepository,
    ILogger logger) : ISolutionUpgradeRoleOverrider
{
    public void OverwriteRoles(Folder existingFolder, Folder newFolder, ModelResource newModel)
    {
        DeleteRoles(newFolder);
        CopyRoles(newModel, existingFolder);
    }

    private void DeleteRoles(Folder folder)
    {
        logger.Debug("Deleting old solution roles");
        foreach (var oldRole in FindModelRoleResources(folder))
        {
            // The search result only supplies the id; the role is fetched again for writing before
            // it is deleted.
            var role = insecureResourceService.GetForWrite<ModelRoleResource>(oldRole.Id);
            logger.Verbose("Deleting old solution role {OldRole}", role.Name);
            resourceRepository.Delete(role);
        }
    }

    private void CopyRoles(ModelResource model, Folder existingFolder)
    {
        var parent = GetRoleParent(model);
        logger.Debug("Copying roles to {Parent}", parent.Name);
        // ToList fixes the set of roles to copy before any clone is saved.
        FindModelRoleResources(existingFolder)
            .ToList()
            .Select(role => (ModelRoleResource)role.Clone())
            .ForEach(role => AddRoleToModel(parent, role));
    }

    private Resource GetRoleParent(ModelResource model)
    {
        // Only a Folder child counts and the first match wins; if there is none, the model is the
        // fallback parent.
        return insecureResourceService
                   .SearchChildResources(model.Id, new ResourceNameFilter(ModelRolesFolderCreator.DefaultRoleFolderName))
                   .OfType<Folder>()
                   .FirstOrDefault()
               ?? (Resource)model;
    }

    private void AddRoleToModel(Resource newParent, ModelRoleResource role)
    {
        logger.Verbose("Copying role {Role} to {Parent}", role.Name, newParent.Name);
        role.Parent = newParent;
        resourceRepository.SystemSaveOrCreate(role);
    }

    private IEnumerable<ModelRoleResource> FindModelRoleResources(Folder folder) =>
        insecureResourceService.SearchDescendantResources(folder.Id,
                new ResourceTypeFilter([typeof(ModelRoleResource)]))
            .OfType<ModelRoleResource>();
}
