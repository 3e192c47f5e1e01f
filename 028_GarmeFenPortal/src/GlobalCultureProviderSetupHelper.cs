/*
 * Builds a culture provider from the current HTTP context, profile and organization, then installs
 * it as the current culture override. When the profile options are not ProfileOptions.Null, the
 * provider's culture set is first saved to the profile. Any exception is logged as a warning and
 * not rethrown, so a failure leaves the previous culture provider in place.
 */
using Serilog;
using System;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers;
using Pelvazo.Web.Core.Localization;

namespace GarmeFen.Portal
{
	public static class GlobalCultureProviderSetupHelper
	{
		public static void SetupCultureProviderForAsyncContext()
		{
			try
			{
				ICultureProvider cultureProvider = CultureProviderModule.CreateProvider(new System.Web.HttpContextWrapper(System.Web.HttpContext.Current), Profile.Current, Organization.Current);
				// The save happens before the override, so a failure while saving also skips
				// OverrideCultureProvider.
				if (Profile.CurrentOptions != ProfileOptions.Null)
					ProfileCultureUpdater.SaveToProfile(Profile.CurrentOptions, ProfileService.Static, cultureProvider.CultureSet);

				CurrentCultures.OverrideCultureProvider(cultureProvider);
			}
			catch (Exception ex)
			{
				Log.Warning(ex, "An error occurred while setting up the culture for async context");
			}
		}
	}
}
