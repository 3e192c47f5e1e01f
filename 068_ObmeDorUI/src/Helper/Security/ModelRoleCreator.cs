/*
 * Creates a new, empty model role resource with a caller-chosen id inside the model's roles
 * folder. It gives the role a unique name built from the default role text and the names of the
 * existing roles, then saves it.
 */
using System;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.Core.Security;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper.Security;

public class ModelRoleCreator : IModelRoleCreator
{
	private IResourceRepository resourceRepository;
	private IUniqueResourceNameGenerator uniqueNameGenerator;
	private IModelRolesFolderCreator modelRolesFolderCreator;
	private IOrganizationScopedProfile userProfile;
	private IModelRolesProvider modelRolesProvider;

	public ModelRoleCreator(
		IResourceRepository resourceRepository,
		IUniqueResourceNameGenerator uniqueNameGenerator,
		IModelRolesFolderCreator modelRolesFolderCreator,
		IOrganizationScopedProfile userProfile,
		IModelRolesProvider modelRolesProvider
		)
	{
		this.resourceRepository = resourceRepository;
		this.uniqueNameGenerator = uniqueNameGenerator;
		this.modelRolesFolderCreator = modelRolesFolderCreator;
		this.userProfile = userProfile;
		this.modelRolesProvider = modelRolesProvider;
	}

	public void Create(Guid newRoleResourceId)
	{
		var newResourceFolder = modelRolesFolderCreator.CreateFolder();
		// Select is deferred, so the role names are read only when the generator enumerates them.
		// Either way, this happens before the new role is saved.
		var existingNames = modelRolesProvider.ModelRoles().Select(r => r.Name);

		var newRole = (ModelRoleResource) Resource.CreateDefault(typeof(ModelRoleResource), userProfile);
		newRole.Id = newRoleResourceId;
		newRole.Parent = newResourceFolder;
		var newResourceName = uniqueNameGenerator.GenerateUniqueName(
				newRole,
				RoleText.DefaultNewRoleName,
				existingNames
				);

		newRole.Data = new ModelRoleState();
		newRole.Name = new LocalizableString(newResourceName);

		resourceRepository.SaveOrCreate(newRole);
	}
}
