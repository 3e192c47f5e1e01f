using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.Core.Security;
using ObmeDor.UI.Helper.Security;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    /// <summary>
    /// The model's users role: one role in the model's roles folder, named after the Pelvazo users provider, whose
    /// members are the portal users the provider finds for the model's organization. A new model gets the role; run
    /// again (a solution import), the role is found by that name and its provider's members follow the users now
    /// available (new users added, users gone removed); members of other providers are left as they are.
    /// </summary>
    public class PelvazoUsersModelRoleCreator : IPelvazoUsersModelRoleCreator
    {
        private readonly IModelResource _modelResource;
        private readonly IPelvazoUsersSecurityProvider _usersProvider;
        private readonly IInsecureResourceService _insecureResourceService;
        private readonly IResourceRepository _resourceRepository;
        private readonly IModelRolesFolderCreator _modelRolesFolderCreator;
        private readonly IOrganizationScopedProfile _userProfile;

        public PelvazoUsersModelRoleCreator(
            IModelResource modelResource,
            IPelvazoUsersSecurityProvider usersProvider,
            IInsecureResourceService insecureResourceService,
            IResourceRepository resourceRepository,
            IModelRolesFolderCreator modelRolesFolderCreator,
            IOrganizationScopedProfile userProfile)
        {
            _modelResource = modelResource;
            _usersProvider = usersProvider;
            _insecureResourceService = insecureResourceService;
            _resourceRepository = resourceRepository;
            _modelRolesFolderCreator = modelRolesFolderCreator;
            _userProfile = userProfile;
        }

        public Task CreateOrUpdate(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var roleName = _usersProvider.Name;
            var role = _insecureResourceService
                           .SearchDescendantResources(_modelResource.Id, new ResourceTypeFilter(new[] { typeof(ModelRoleResource) }))
                           .OfType<ModelRoleResource>()
                           .FirstOrDefault(r => r.Name.DefaultCultureValue == roleName)
                       ?? NewRole(roleName);

            // An empty query finds every user available to the organization.
            var users = _usersProvider.Search(_modelResource, string.Empty).ToList();
            var members = role.Data.Members.Where(m => m.Provider == _usersProvider.Id).ToList();
            foreach (var gone in members.Where(m => users.All(u => u.Name != m.Name)))
            {
                role.Data.RemoveMember(gone.Id);
            }

            foreach (var user in users.Where(u => members.All(m => m.Name != u.Name)))
            {
                role.Data.AddMember(new ModelRoleMember(user.Name, user.FriendlyName, user.MemberType, _usersProvider.Id));
            }

            _resourceRepository.SystemSaveOrCreate(role);
            return Task.CompletedTask;
        }

        private ModelRoleResource NewRole(string roleName)
        {
            var role = (ModelRoleResource)Resource.CreateDefault(typeof(ModelRoleResource), _userProfile);
            role.Parent = _modelRolesFolderCreator.CreateFolder();
            role.Data = new ModelRoleState();
            role.Name = new LocalizableString(roleName);
            return role;
        }
    }
}
