/*
 * Builds an HTML warning email about resources with long-running queries and hands it to a
 * background runner. SendWarningEmail renders each record as an HTML block and wraps the blocks in
 * a body. The body carries the record count, the external URL, the default timeout and a days-left
 * line. Recipients are found by walking organization policies for principals who hold a built-in
 * admin role in that policy or who may design cubes. Those principals are mapped to the email
 * addresses of non-internal users, with empty addresses and duplicates dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Autofac.AttributeExtensions;
using ObmeDor.UICore;
using GarmeFen.Core;
using GarmeFen.Core.Email;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using Pelvazo.Threading;

namespace ObmeDor.UI.QueryTimeout
{
    [SingleInstance(As = new[] { typeof(ILongRunningQueryEmailDistributor) })]
    public class LongRunningQueryEmailDistributor : ILongRunningQueryEmailDistributor
    {
        private readonly IBackgroundRunner _runner;
        private readonly PublicationRuleFromAddress _publicationRuleFromAddress;
        private readonly IPolicyAccess _policyAccess;
        private readonly IUserDirectory _userDirectory;
        private readonly ISecurityService _securityService;
        private readonly ExternalUrl _externalUrl;
        private readonly DefaultQueryTimeoutSeconds _defaultQueryTimeoutSeconds;

        public LongRunningQueryEmailDistributor(IBackgroundRunner runner, PublicationRuleFromAddress publicationRuleFromAddress, IPolicyAccess policyAccess, IUserDirectory userDirectory, ISecurityService securityService, ExternalUrl externalUrl, DefaultQueryTimeoutSeconds defaultQueryTimeoutSeconds)
        {
            _runner = runner;
            _publicationRuleFromAddress = publicationRuleFromAddress;
            _policyAccess = policyAccess;
            _userDirectory = userDirectory;
            _securityService = securityService;
            _externalUrl = externalUrl;
            _defaultQueryTimeoutSeconds = defaultQueryTimeoutSeconds;
        }

        public void SendWarningEmail(IReadOnlyList<ResourceLongRunningQueryDetails> longRunningQueryRecords, int gracePeriodDaysLeft)
        {
            var resourceInformation = GetFormattedResourceDetails(longRunningQueryRecords);

            EmailStakeholders(LongRunningQueryText.Email_SubjectLine, GetEmailBody(resourceInformation, gracePeriodDaysLeft));
        }

        private static IReadOnlyList<string> GetFormattedResourceDetails(IReadOnlyList<ResourceLongRunningQueryDetails> longRunningQueryDetails)
        {
            return longRunningQueryDetails.Select(FormatResourceLongRunningQueryDetails).ToList();
        }

        private static string FormatResourceLongRunningQueryDetails(ResourceLongRunningQueryDetails details)
        {
            // Only the resource name is HTML-encoded before it is placed in the markup. The
            // timestamp uses a 24-hour, year-first format.
            return $"<p><strong>{WebUtility.HtmlEncode(details.ResourceName)} ({details.ResourceType})</strong></p>\r\n<ul>\r\n    <li>{LongRunningQueryText.Item_QueryDurationSeconds} {details.QueryDurationSeconds} seconds</li>\r\n    <li>{LongRunningQueryText.Item_LastDetectedEvent} {details.LastDetectedEvent:yyyy-MM-dd HH:mm:ss}</li>\r\n</ul>";
        }

        private void EmailStakeholders(string subject, string body)
        {
            // The recipient argument is a deferred LINQ query, so the directory and policy lookups
            // run whenever that sequence is enumerated, not at this call.
            _runner.Run<DistributeEmailAction, GarmeFen.Core.EmailInfo>(new ContentBasedEmailInfo(GetAllAdminsAndCubeDesigners(), subject, body, _publicationRuleFromAddress,
                null, null, Array.Empty<string>()), true);
        }

        private IEnumerable<string> GetAllAdminsAndCubeDesigners()
        {
            // Filtering runs in order: internal users go first, then users without an address, and
            // Distinct last. A user reached through several policies or principals is therefore
            // emailed once.
            return _userDirectory.GetAllUsers(OrganizationAdminsAndCubeDesigners())
                .Where(user => !user.IsInternalUser)
                .Select(user => user.Email)
                .NotNullOrEmpty()
                .Distinct();
        }

        private IEnumerable<SecurityPrincipal> OrganizationAdminsAndCubeDesigners()
        {
            return _policyAccess.AllPolicies.Where(policy => policy.IsOrganizationPolicy)
                .SelectMany(AdminsAndCubeDesigners);
        }

        private IEnumerable<SecurityPrincipal> AdminsAndCubeDesigners(Policy policy)
        {
            // A principal qualifies through an admin role in this particular policy, or through
            // the cube-design permission, which is checked against the current organization rather
            // than the policy.
            return policy.Principals.Where(principal => IsBuiltInAdminRole(policy, principal) || IsCubeDesigner(principal));
        }

        private bool IsCubeDesigner(SecurityPrincipal principal)
        {
            return _securityService.CanPerform(GarmeFen.Core.Security.Organization.Current, ResourceDesignPermissionAction.DesignCubes, principal);
        }

        // True when any role mapped to the principal in this policy is a built-in admin role.
        private static bool IsBuiltInAdminRole(Policy policy, SecurityPrincipal principal) => policy.UserRoleMapping[principal].Any(role => role.Value.IsBuiltInAdminRole);

        private string GetEmailBody(IReadOnlyList<string> longRunningResourceInfo, int gracePeriodDaysLeft)
        {
            // Email_Opening is formatted with the record count and the external URL, so three
            // records give a count of 3. The record blocks are separated by line breaks.
            return $"<div style=\"font-family: 'segoe ui'\">\r\n    {string.Format(LongRunningQueryText.Email_Opening, longRunningResourceInfo.Count, _externalUrl)}\r\n    <br />\r\n    {string.Format(LongRunningQueryText.Email_PleaseReviewResource, _defaultQueryTimeoutSeconds.Value)}\r\n    <br />\r\n    {DaysToResolveResourceMessage(gracePeriodDaysLeft)}\r\n    <br /><br />\r\n    {string.Join("<br />", longRunningResourceInfo)}\r\n    <br /><br />\r\n    {LongRunningQueryText.Email_Close}\r\n    <br /><br />\r\n    {LongRunningQueryText.Regards}\r\n    <br />\r\n    {LongRunningQueryText.Support}\r\n</div>";
        }

        private static string DaysToResolveResourceMessage(int gracePeriodDaysLeft)
        {
            // Zero days left selects the final-notice text, which takes no number. Any other
            // value, negatives included, is formatted into the warning text, so 2 yields the
            // warning with 2 days.
            return gracePeriodDaysLeft != 0
                ? string.Format(LongRunningQueryText.WarningEmail_DaysLeftToResolve, gracePeriodDaysLeft)
                : LongRunningQueryText.FinalEmail_DaysLeftToResolve;
        }
    }
}
