/*
 * Binds a stored profile to one organization, so callers get its options and personal folder there
 * without passing an organization id; each property asks the profile again on every read.
 */
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// A profile seen within one organization: its options and personal folder there.
    /// </summary>
    public class OrganizationScopedProfile : IOrganizationScopedProfile
    {
        private readonly Profile _profile;

        public OrganizationScopedProfile(Profile profile, IOrganization organization)
        {
            _profile = profile;
            // A null organization makes both properties throw, since each reads its Id.
            Organization = organization;
        }

        public IProfileOptions Options => _profile.GetOptions(Organization.Id);

        public PersistedObjectReference<Folder> PersonalFolder => _profile.GetPersonalFolder(Organization.Id);

        public IOrganization Organization { get; }
    }
}
