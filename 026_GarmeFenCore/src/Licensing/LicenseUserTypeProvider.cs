/*
 * Classifies a user profile for license counting. Exclusion is checked first, then partner status,
 * then designer status, and every remaining profile counts as a consumer. A profile is excluded
 * either by its account kind (group principal, guest, support or API user) or by its email fully
 * matching one of the wildcard patterns, ignoring case. The class is registered with the container
 * as one shared instance under its interface.
 */
using Autofac;
using Autofac.AttributeExtensions;
using System;
using System.Linq;
using System.Security.Principal;
using System.Text.RegularExpressions;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Text;
using Group = GarmeFen.Core.Security.Group;

namespace GarmeFen.Core.Licensing
{
    [SingleInstance(As = new[] { typeof(ILicenseUserTypeProvider) })]
    public class LicenseUserTypeProvider : ILicenseUserTypeProvider
    {
        public LicenseUserType GetUserType(IProfile profile, string[] excludedEmails)
        {
            if (ExcludedFromLicenseCount(profile, excludedEmails))
            {
                return LicenseUserType.Excluded;
            }

            if (profile.IsPartner)
            {
                return LicenseUserType.Partner;
            }

            return profile.IsDesigner ? LicenseUserType.Designer : LicenseUserType.Consumer;
        }

        public bool ExcludedFromLicenseCount(IProfile profile, string[] excludedEmails)
        {
            return HasExcludedUserType(profile) || !ShouldCountUserEmail(profile.User.Email, excludedEmails);
        }

        public bool HasExcludedUserType(IProfile profile)
        {
            return profile.SecurityPrincipal is Group || profile.User.IsGuest ||
                   profile.User.IsSupport || profile.User.IsApiUser;
        }

        public bool ShouldCountUserEmail(string email, string[] excludedEmails)
        {
            // A null pattern list or a null email means the user is counted. Each pattern is
            // anchored at both ends, so the pattern "admin*" matches "Admin7" but not "xadmin7".
            return excludedEmails == null || email == null ||
                    excludedEmails.None(e => Regex.IsMatch(email, $@"^{EmailPattern(e)}$", RegexOptions.IgnoreCase));
        }

        private static string EmailPattern(string email)
        {
            // Splits the pattern on '*', escapes each literal piece and rejoins the pieces with
            // (.+), so "a*b" becomes a(.+)b and each star must match at least one character.
            return email.Split('*').Join("(.+)", Regex.Escape);
        }
    }
}
