/*
 * Builds HTML emails about processing-time limits and queues them for every non-internal
 * organization admin and every model owner. Warning and blocked notices share one body template
 * and differ only in the subject, the opening text and whether a deadline paragraph appears.
 * Recipients are gathered on each send from organization policies and from model resources in all
 * organizations. They are reduced to distinct non-empty addresses and handed to the background
 * runner as one content-based email. The settings class at the end stores the artifact the email
 * manager uses to throttle these sends.
 */
using Autofac;
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using GarmeFen.Core;
using GarmeFen.Core.Email;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using Pelvazo.Threading;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Time;
using Serilog;

namespace ObmeDor.UI.DataLimits.ProcessingTimeLimits
{
    [SingleInstance(As = new[] { typeof(IProcessingTimeEmailDistributor) })]
    public class ProcessingTimeEmailDistributor : IProcessingTimeEmailDistributor
    {
        readonly IBackgroundRunner _runner;
        readonly PublicationRuleFromAddress _publicationRuleFromAddress;
        readonly IUserEmailProvider _userEmailProvider;
        readonly IOrganizations _organizations;
        readonly IInsecureResourceService _insecureResourceService;
        readonly ExternalUrl _externalUrl;
        readonly IPolicyAccess _policyAccess;
        readonly IUserDirectory _userDirectory;
        readonly IClock _clock;

        public ProcessingTimeEmailDistributor(IBackgroundRunner runner, PublicationRuleFromAddress publicationRuleFromAddress, IUserEmailProvider userEmailProvider, IOrganizations organizations, IInsecureResourceService insecureResourceService, ExternalUrl externalUrl, IPolicyAccess policyAccess, IUserDirectory userDirectory, IClock clock)
        {
            _runner = runner;
            _publicationRuleFromAddress = publicationRuleFromAddress;
            _userEmailProvider = userEmailProvider;
            _organizations = organizations;
            _insecureResourceService = insecureResourceService;
            _externalUrl = externalUrl;
            _policyAccess = policyAccess;
            _userDirectory = userDirectory;
            _clock = clock;
        }

        public void SendWarningEmail(WarningProcessingTimeEvaluation warningEvaluation)
        {
            // Any trailing slash is removed from the external URL before it is placed into the
            // opening text alongside the licensed hours.
            var emailOpening = string.Format(ProcessingTimeLimitText.WarningEmail_Opening, _externalUrl.Value.TrimEnd('/'), warningEvaluation.LicensedHours);
            EmailStakeholders(ProcessingTimeLimitText.WarningEmail_Subject, FormatEmailBody(emailOpening, warningEvaluation.ModelProcessingTimeDetails, WarningEmailEnforcementDeadLine(warningEvaluation)));
        }

        // Chooses the deadline paragraph for the warning email. When the enforcement switch is on
        // and the current time falls within the grace period, it reports the days left. In every
        // other case, including a disabled switch, it shows the general enforcement deadline text.
        // Both checks use one clock reading so they agree.
        string WarningEmailEnforcementDeadLine(WarningProcessingTimeEvaluation warningEvaluation)
        {
            var utcNow = _clock.UtcNow;
            if (ModellerSwitch.ProcessingTimeLimitEnforcement.Enabled && warningEvaluation.GracePeriodInfo.IsWithinGracePeriod(utcNow))
                return string.Format(ProcessingTimeLimitText.WarningEmail_GracePeriodNotice, warningEvaluation.GracePeriodInfo.DaysLeft(utcNow));

            return ProcessingTimeLimitText.WarningEmail_EnforcementDeadline;
        }

        public void SendBlockedEmail(BlockedProcessingTimeEvaluation blockedEvaluation)
        {
            var emailOpening = string.Format(ProcessingTimeLimitText.BlockedEmail_Opening, _externalUrl.Value.TrimEnd('/'), blockedEvaluation.LicensedHours);
            // No deadline argument is passed, so the blocked email leaves out the deadline
            // paragraph entirely.
            EmailStakeholders(ProcessingTimeLimitText.BlockedEmail_Subject, FormatEmailBody(emailOpening, blockedEvaluation.ModelProcessingTimeDetails));
        }

        // Assembles the full HTML body: the opening, the calculation description, an optional
        // deadline paragraph, the per-model table, a help link and fixed recommended actions with
        // help URLs. A null deadline text adds nothing, while a non-null one is followed by two
        // line breaks.
        static string FormatEmailBody(string opening, ModelProcessingTimeDetails[] modelProcessingTimeDetails, string? enforcementDeadlineText = null)
        {
            return
                $"""
                <div style="font-family: 'segoe ui'">
                    {opening}
                    {ProcessingTimeLimitText.CalculationDescription}
                    <br /><br />
                    {(enforcementDeadlineText is not null ? enforcementDeadlineText + "<br /><br />" : string.Empty)}
                    {FormatModelDetailsTable(modelProcessingTimeDetails)}
                    <br />
                    {ProcessingTimeLimitText.DataLimitsScreenInfo} {string.Format(ProcessingTimeLimitText.DocumentationLink, ModelProcessingTimeHelpLink())}
                    <br /><br />
                    <b>{ProcessingTimeLimitText.Label_RecommendedActions}</b>
                    <ul>
                        <li>{ProcessingTimeLimitText.ReduceScheduledProcesses.FormatWith(HelpUrlGenerator.Url("ScheduledModelProcesses"))}</li>
                        <li>{ProcessingTimeLimitText.OptimizeProcessing.FormatWith(HelpUrlGenerator.Url("IncrementalProcessing"))}</li>
                        <li>{ProcessingTimeLimitText.ProcessSpecificPipelines.FormatWith(HelpUrlGenerator.Url("SelectSpecificPipelines"))}</li>
                        <li>{ProcessingTimeLimitText.UpgradeYourPlan}</li>
                    </ul>
                    <br />
                    {DataLimitEmailText.WarningEmail_Close}
                    <br /><br />
                    {DataLimitEmailText.Regards}
                    <br />
                    {DataLimitEmailText.Support}
                </div>
                """;
        }

        // Renders one row per model, heaviest first, because rows are sorted by total processing
        // time in descending order before being joined. An empty array yields a header row over an
        // empty body.
        static string FormatModelDetailsTable(ModelProcessingTimeDetails[] modelProcessingTimeDetails)
        {
            return
                $"""
                <table style="border-collapse: collapse; font-family: 'segoe ui'; border: 1px solid #ddd;">
                    <thead>
                        <tr style="background-color: #f2f2f2;">
                            <th style="padding: 10px; text-align: left; border: 1px solid #ddd;">{ProcessingTimeLimitText.Label_Model}</th>
                            <th style="padding: 10px; text-align: right; border: 1px solid #ddd;">{ProcessingTimeLimitText.Label_ProcessingTimeUsed}</th>
                            <th style="padding: 10px; text-align: right; border: 1px solid #ddd;">{ProcessingTimeLimitText.Label_NumberOfProcesses}</th>
                        </tr>
                    </thead>
                    <tbody>
                        {modelProcessingTimeDetails.OrderByDescending(details => details.TotalProcessingTime).Select(FormatModelDetailsRow).Join()}
                    </tbody>
                </table>
                """;
        }

        static string FormatModelDetailsRow(ModelProcessingTimeDetails modelDetails)
        {
            return $"""
                <tr>
                    <td style="padding: 10px; text-align: left; border: 1px solid #ddd;">{WebUtility.HtmlEncode(modelDetails.ModelName)}</td>
                    <td style="padding: 10px; text-align: right; border: 1px solid #ddd;">{FormatProcessingTime(modelDetails.TotalProcessingTime)}</td>
                    <td style="padding: 10px; text-align: right; border: 1px solid #ddd;">{modelDetails.NumberOfProcesses}</td>
                </tr>
                """;
        }

        // Shows whole hours followed by two-digit minutes and drops seconds; hours are not capped
        // at 24. For example, 1 day, 2 hours and 5 minutes gives TotalHours 26.08, which is cast
        // to 26, with minutes 05, so the result is "26:05".
        static string FormatProcessingTime(TimeSpan duration)
        {
            return $"{(int)duration.TotalHours}:{duration:mm}";
        }

        static string ModelProcessingTimeHelpLink() => $"<a href=\"{HelpUrlGenerator.Url("ModelProcessingTime")}\" target=\"_blank\">{ProcessingTimeLimitText.ModelProcessingTime}</a>";

        // Recipients are computed anew on each call, so admins or owners added since the previous
        // send are included.
        void EmailStakeholders(string subject, string body)
        {
            IEnumerable<string> distributionList = GetAllAdminsAndModelOwners();
            _runner.Run<DistributeEmailAction, EmailInfo>(new ContentBasedEmailInfo(distributionList, subject, body, _publicationRuleFromAddress, null, null, Array.Empty<string>()));
        }

        // Merges admins and model owners, maps each user to an address through the email provider,
        // then removes duplicates and null or empty addresses. Duplicates are compared as strings
        // with the default case-sensitive comparison, so a user who is both admin and owner is
        // mailed once.
        IEnumerable<string> GetAllAdminsAndModelOwners()
        {
            return GetAllAdminEmails()
                .Concat(GetAllModelOwnerEmails())
                .Select(_userEmailProvider.GetUserEmail)
                .Distinct()
                .NotNullOrEmpty();
        }

        // Collects principals that hold any built-in admin role under organization-level policies,
        // resolves them through the user directory and drops internal users. Admin roles under
        // other kinds of policy are ignored.
        IEnumerable<User> GetAllAdminEmails()
        {
            IEnumerable<User> allAdminsUsers = _userDirectory.GetAllUsers(_policyAccess.AllPolicies
                .Where(policy => policy.IsOrganizationPolicy)
                .SelectMany(policy => policy.Principals
                    .Where(principal => policy.UserRoleMapping[principal].Any(role => role.Value.IsBuiltInAdminRole))));

            return allAdminsUsers.Where(user => !user.IsInternalUser);
        }

        // Searches each organization for model resources, keeps only actual ModelResource
        // instances and flattens their owner lists. An owner of several models appears once per
        // model until the later Distinct.
        IEnumerable<User> GetAllModelOwnerEmails()
        {
            return _organizations.AllOrganizations
                .SelectMany(GetModelsFromOrganization)
                .OfType<ModelResource>()
                .SelectMany(model => model.ModelOwners);
        }

        IEnumerable<Resource> GetModelsFromOrganization(Organization organization)
        {
            return _insecureResourceService.SearchAllResources(organization.TypedId, ResourceTypeFilter.For<ModelResource>());
        }
    }

    /// <summary>
    /// JSON-backed system setting, stored under a fixed key, that holds the last notification
    /// state. When nothing is stored, it reads as NotInBreach.
    /// </summary>
    [SingleInstance]
    public class ProcessingTimeEmailArtifactSetting : JsonSetting<ISystemSettingsStore, ProcessingTimeEmailArtifact>
    {
        public ProcessingTimeEmailArtifactSetting(ISystemSettingsStore store) : base(store) { }

        public override string Key => "ProcessingTimeEmailArtifact";
        protected override ProcessingTimeEmailArtifact DefaultValue => ProcessingTimeEmailArtifact.NotInBreach;
    }
}
