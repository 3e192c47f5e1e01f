/*
 * Gathers display details about the current user from injected providers and formats them as text.
 * Each property reads its provider on every access, so the values are whatever the user, culture,
 * organization and profile hold at that moment. ToString builds the detail lines in a fixed order,
 * passes them through NotNullOrEmpty and joins what remains with "\n".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls
{
    public class FormattedUserDetails
    {
        private readonly IUserProvider userProvider;
        private readonly ICultureProvider cultureProvider;
        private readonly ISyncDirectoryAccess directoryAccess;
        private readonly IProfileOptions profileOptions;
        private readonly IOrganization organization;
        private readonly IPolicyMappingHelper policyMappingHelper;

        public FormattedUserDetails(IUserProvider user, ICultureProvider cultureProvider, ISyncDirectoryAccess directoryAccess,
                                    IProfileOptions profileOptions, IOrganization organization, IPolicyMappingHelper policyMappingHelper)
        {
            userProvider = user;
            this.cultureProvider = cultureProvider;
            this.directoryAccess = directoryAccess;
            this.profileOptions = profileOptions;
            this.organization = organization;
            this.policyMappingHelper = policyMappingHelper;
        }

        public string Name
        {
            get { return userProvider.User.Name; }
        }

        public string RunAsName
        {
            get { return userProvider.User.Profile?.RunAsUser?.Name; }
        }

        public bool IsRunAsUserValid
        {
            // True only when the profile names a run-as user and the directory still returns a
            // user for that id; a run-as user that the directory no longer knows gives false.
            get { return userProvider.User.Profile?.RunAsUser != null && directoryAccess.GetPelvazoUser(userProvider.User.Profile.RunAsUser.UserId) != null; }
        }

        /// <summary>
        /// The attribute lets the compiler treat CurrentDateOverride as non-null wherever this is
        /// true, which WorkingDate relies on when it reads Value.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.MemberNotNullWhen(true, nameof(CurrentDateOverride))]
        public bool HasWorkingDate => CurrentDateOverride.HasValue;

        public string DisplayId
        {
            get
            {
                return userProvider.User.DisplayId;
            }
        }

        public string Roles
        {
            get { return policyMappingHelper.ListGlobalAndOrgRoles(userProvider.User, organization); }
        }

        public string CultureInfo
        {
            // Example: a content culture named "de-DE" gives its native name followed by "
            // [de-DE]".
            get { return string.Format("{0} [{1}]", cultureProvider.ContentCulture.NativeName, cultureProvider.ContentCulture.Name); }
        }

        public string Organization
        {
            get { return organization.Name.Value; }
        }

        public string WorkingDate
        {
            get
            {
                // With no date override an empty string is returned rather than a label with no
                // date after it.
                if (!HasWorkingDate)
                {
                    return string.Empty;
                }
                // Uses the short date pattern "d" of the formatting culture, which can differ from
                // the content culture shown in CultureInfo.
                string date = CurrentDateOverride.Value.ToString("d", cultureProvider.FormattingCulture);
                return string.Format("{0}: {1}", ControlText.Label_WorkingDate, date);
            }
        }

        private DateTime? CurrentDateOverride
        {
            get { return profileOptions.CurrentDateOverride; }
        }

        private IEnumerable<string> CurrentUserDetails
        {
            get
            {
                // This order is the line order in ToString; a guest is shown by Name, any other
                // user by DisplayId.
                return new[]
                {
                    IsGuestUser ? Name : DisplayId,
                    Roles,
                    CultureInfo,
                    Organization,
                    WorkingDate
                };
            }
        }

        public bool IsGuestUser
        {
            // Compares the current user with InternalUsers.GuestUser using ==.
            get { return userProvider.User == InternalUsers.GuestUser; }
        }

        public override string ToString()
        {
            return CurrentUserDetails.NotNullOrEmpty().Join("\n");
        }
    }
}
