/*
 * Groups a profile's options, a reference to its personal folder and its organization, giving one
 * organization's view of a profile.
 */
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
	public interface IOrganizationScopedProfile
	{
		IProfileOptions Options { get; }
		PersistedObjectReference<Folder> PersonalFolder { get; }
		IOrganization Organization { get; }
	}
}
