using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// Profiles as the persistence manager stores them. A principal's personal folder in an organization is a folder
    /// named after it under the organization's personal folders folder, with a policy of its own
    /// (IPolicyHelper.UpdatePersonalFolderPolicy); the profile keeps its reference per organization.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IProfileService) })]
    public class PersistedProfileService : IProfileService
    {
        private readonly IPersistenceManager _persistence;
        private readonly IPolicyHelper _policyHelper;
        private readonly IPolicyAccess _policies;

        public PersistedProfileService(IPersistenceManager persistence, IPolicyHelper policyHelper, IPolicyAccess policies)
        {
            _persistence = persistence;
            _policyHelper = policyHelper;
            _policies = policies;
        }

        public Profile Get(Guid profileId) => _persistence.GetProfile(profileId);

        public void Save(IProfile profile, Guid organizationId) => _persistence.SaveProfile((Profile)profile, organizationId);

        public void Delete(Profile profile) => _persistence.DeleteProfile(profile);

        /// <summary>
        /// Null for a principal that can have no profile (system, internal, permalink users...).
        /// </summary>
        public Profile GetOrCreateProfile(SecurityPrincipal securityPrincipal, IOrganization organization)
        {
            var profile = GetExistingProfile(securityPrincipal);
            if (profile != null || !securityPrincipal.CanHaveProfile)
            {
                return profile;
            }
            return CreateProfile(securityPrincipal, organization?.Id ?? OrganizationId.Empty);
        }

        public Profile GetExistingProfile(SecurityPrincipal securityPrincipal) => _persistence.GetProfile(securityPrincipal);

        /// <summary>
        /// A principal that can have no stored profile gets one that is not saved.
        /// </summary>
        public Profile EnsureProfile(SecurityPrincipal securityPrincipal, IOrganization organization) =>
            GetOrCreateProfile(securityPrincipal, organization) ?? new Profile { Id = Guid.NewGuid(), SecurityPrincipal = securityPrincipal };

        /// <summary>
        /// True when the folder was created (the profile then names it and the caller saves the profile); false when
        /// the profile's folder in the organization exists.
        /// </summary>
        public bool EnsurePersonalFolder(Profile profile, IOrganization organization)
        {
            var existing = profile.GetPersonalFolder(organization.Id);
            if (existing != null && existing.Id != Guid.Empty && _persistence.ResourceExists(existing.Id))
            {
                return false;
            }

            var folder = new Folder(profile.SecurityPrincipal.Name) { Parent = _persistence.GetResource(organization.PersonalFoldersId) };
            _policyHelper.UpdatePersonalFolderPolicy(profile.SecurityPrincipal, folder, _policies.GetPolicyForRead(organization.RootPolicyId));
            _persistence.CreateResource(folder);
            profile.PersonalFolders[organization.Id] = folder;
            return true;
        }

        public List<Profile> AllProfiles() => _persistence.AllProfiles.ToList();

        public IEnumerable<IProfile> AllUserProfiles() => AllProfiles().Where(profile => profile.User != null).ToList();

        public Profile CreateProfile(SecurityPrincipal securityPrincipal, OrganizationId organizationId)
        {
            var profile = new Profile { Id = Guid.NewGuid(), SecurityPrincipal = securityPrincipal };
            _persistence.CreateProfile(profile, organizationId);
            return profile;
        }
    }
}
