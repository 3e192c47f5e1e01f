using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// Persisted profile tied to a security principal.
	/// </summary>
	public interface IProfile : IPersistedObject
	{
		/// <summary>
		/// It is possible for this to be null even after SecurityPrincipal is set
		/// if this security principal has never logged on.
		/// </summary>
		User User { get; }

		SecurityPrincipal SecurityPrincipal { get; set; }

		bool UserHasRole { get; set; }
		bool IsPartner { get; set; }
		bool IsDesigner { get; set; }
		/// <summary>
		/// Read-only, unlike the role flags above.
		/// </summary>
		bool IsVisible { get; }

		Organization GetBestOrganization();

		/// <summary>
		/// Options are kept per organization, so each organization id can give different settings.
		/// </summary>
		IProfileOptions GetOptions(OrganizationId organizationId);
	}
}
