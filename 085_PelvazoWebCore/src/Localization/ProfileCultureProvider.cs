/*
 * Gives culture choices taken from an optional user profile, for the lookup that asks culture
 * providers in turn. Each class wraps the profile once in the constructor, together with the
 * organization id, as profile options. Every property then reads from those same options. The
 * first class reports the profile's current cultures, and the second reports the cultures recorded
 * at last log-on.
 */
using System.Globalization;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Security;
using Pelvazo.Collections;

namespace Pelvazo.Web.Core.Localization
{
	public class ProfileCultureProvider : IMightProvideCultureInfo
	{
		private readonly Maybe<IProfileOptions> _profileOptions;

		public ProfileCultureProvider(Maybe<Profile> profile, OrganizationId organizationId)
		{
			// Wrapping happens once here, so all three properties read from the same options
			// object.
			_profileOptions = profile.Select<IProfileOptions>((p) => new ProfileOptions(p, organizationId));
		}

		public Maybe<CultureInfo> ContentCulture => _profileOptions.Select(p => p.Culture);

		public Maybe<CultureInfo> FormattingCulture => _profileOptions.Select(p => p.FormattingCulture);

		/// <summary>
		/// Content and cube culture both come from the profile's single Culture setting.
		/// </summary>
		public Maybe<CultureInfo> CubeCulture => _profileOptions.Select(p => p.Culture);
	}

	public class ProfileLastCultureProvider : IMightProvideCultureInfo
	{
		private readonly Maybe<IProfileOptions> _profileOptions;
		public ProfileLastCultureProvider(Maybe<Profile> profile, OrganizationId organizationId)
		{
			_profileOptions = profile.Select<IProfileOptions>((p) => new ProfileOptions(p, organizationId));
		}

		public Maybe<CultureInfo> ContentCulture => _profileOptions.Select(p => p.LastLogOnCulture);

		public Maybe<CultureInfo> FormattingCulture => _profileOptions.Select(p => p.LastFormattingCulture);

		public Maybe<CultureInfo> CubeCulture => _profileOptions.Select(p => p.LastCubeCulture);
	}
}
