/*
 * Picks the culture to use for content, value formatting and cubes for a principal in one
 * organization. Each public method tries the principal's profile, then the fallback principal's
 * profile, then the process-wide default from CurrentCultures. The internal readers return null
 * when a principal is null or has no profile, which is what moves the chain on to the next source.
 * Format and cube lookups fall back to the profile's content culture before returning null.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// Dealing with client culture.
    /// </summary>
    public static class CultureExtensions
    {
        public static CultureInfo GetContentCulture(this SecurityPrincipal principal, SecurityPrincipal fallback, OrganizationId organizationId)
        {
            // Example: the principal has no profile and the fallback's profile has Culture set to
            // sv-SE, so the result is sv-SE and CurrentCultures.Content is not used.
            return
                GetAvailableCultureFromProfile(principal, organizationId) ??
                GetAvailableCultureFromProfile(fallback, organizationId) ??
                CurrentCultures.Content;
        }

        public static CultureInfo GetFormatCulture(this SecurityPrincipal principal, SecurityPrincipal fallback, OrganizationId organizationId)
        {
            return
                GetFormatCultureFromProfile(principal, organizationId) ??
                GetFormatCultureFromProfile(fallback, organizationId) ??
                CurrentCultures.Formatting;
        }

        public static CultureInfo GetCubeCulture(this SecurityPrincipal principal, SecurityPrincipal fallback, OrganizationId organizationId)
        {
            return
                GetCubeCultureFromProfile(principal, organizationId) ??
                GetCubeCultureFromProfile(fallback, organizationId) ??
                CurrentCultures.Cube;
        }

        /// <summary>
        /// The culture normally used for formatting data values.
        /// </summary>
        internal static CultureInfo GetFormatCultureFromProfile(SecurityPrincipal principal, OrganizationId organizationId)
        {
            if (!HasProfile(principal))
            {
                // Null means "no answer here" to the ?? chains in the public methods, so they go
                // on to the fallback principal.
                return null;
            }

            var profile = GetOptions(principal, organizationId);

            // Order is explicit setting, then last used formatting culture, then the profile's
            // content culture.
            return
                profile.FormattingCulture ??
                profile.LastFormattingCulture ??
                GetAvailableCultureFromProfile(principal, organizationId);
        }

        /// <summary>
        /// The culture should be the one most recently used to analyse. 
        /// </summary>
        internal static CultureInfo GetCubeCultureFromProfile(SecurityPrincipal principal, OrganizationId organizationId)
        {
            if (!HasProfile(principal))
            {
                return null;
            }
            return GetOptions(principal, organizationId).LastCubeCulture ?? GetAvailableCultureFromProfile(principal, organizationId);
        }

        internal static CultureInfo GetAvailableCultureFromProfile(SecurityPrincipal principal, OrganizationId organizationId)
        {
            if (!HasProfile(principal))
            {
                return null;
            }

            var profile = GetOptions(principal, organizationId);
            // An explicitly chosen culture wins over the culture recorded at the last log-on.
            return profile.Culture ?? profile.LastLogOnCulture;
        }

        private static IProfileOptions GetOptions(SecurityPrincipal principal, OrganizationId organizationId)
        {
            return principal.Profile.GetOptions(organizationId);
        }

        /// <summary>
        /// NotNullWhen(true) tells the compiler that principal is non-null whenever this returns
        /// true, so callers can use principal.Profile without a null warning.
        /// </summary>
        private static bool HasProfile([NotNullWhen(true)]SecurityPrincipal principal)
        {
            if (principal == null)
            {
                return false;
            }

            return principal.HasProfile;
        }
    }
}
