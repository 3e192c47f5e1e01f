/*
 * Builds one HTML e-mail body from resource texts, with the external URL and, for a warning, the
 * day counts, and sends it to a recipient list gathered across the whole installation. Recipients
 * are the built-in admin principals of each organisation policy, minus internal users, plus the
 * owners of every model in every organisation. Both groups are mapped to e-mail addresses, made
 * distinct, and stripped of empty addresses. The message then goes to the background runner's
 * DistributeEmailAction. The recipients are worked out again on each send, and nothing is kept
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Email;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using Pelvazo.Collections;
using Pelvazo.Threading;

namespace ObmeDor.UI.DataLimits;

/// <summary>
/// Sends the data-limit (warehouse storage) warning and blocked e-mails to every organisation administrator and
/// model owner, as <see cref="ProcessingTimeLimits.ProcessingTimeEmailDistributor"/> does for processing time. How
/// often it is called is left to <see cref="DataLimitEmailNotifier"/>.
/// </summary>
[SingleInstance(As = new[] { typeof(IDataLimitEmailDistributor) })]
public class DataLimitEmailDistributor : IDataLimitEmailDistributor
{
    readonly IBackgroundRunner _runner;
    readonly PublicationRuleFromAddress _publicationRuleFromAddress;
    readonly IUserEmailProvider _userEmailProvider;
    readonly IOrganizations _organizations;
    readonly IInsecureResourceService _insecureResourceService;
    // The base URL that fills the first placeholder of both openings.
    readonly ExternalUrl _externalUrl;
    readonly IPolicyAccess _policyAccess;
    readonly IUserDirectory _userDirectory;

    public DataLimitEmailDistributor(IBackgroundRunner runner, PublicationRuleFromAddress publicationRuleFromAddress, IUserEmailProvider userEmailProvider, IOrganizations organizations, IInsecureResourceService insecureResourceService, ExternalUrl externalUrl, IPolicyAccess policyAccess, IUserDirectory userDirectory)
    {
        _runner = runner;
        _publicationRuleFromAddress = publicationRuleFromAddress;
        _userEmailProvider = userEmailProvider;
        _organizations = organizations;
        _insecureResourceService = insecureResourceService;
        _externalUrl = externalUrl;
        _policyAccess = policyAccess;
        _userDirectory = userDirectory;
    }

    public void SendWarningEmail(int daysInBreach, int daysLimit)
    {
        // A trailing '/' is trimmed from the base URL before it fills the first placeholder. The
        // days in breach and the day limit fill the next two, so a call with (3, 5) reports 3 of 5
        // days.
        var emailOpening = string.Format(DataLimitEmailText.WarningEmail_Opening, _externalUrl.Value.TrimEnd('/'), daysInBreach, daysLimit);
        EmailStakeholders(DataLimitEmailText.WarningEmail_Subject, FormatEmailBody(emailOpening));
    }

    public void SendBlockedEmail()
    {
        // The blocked opening takes only the trimmed URL, so any later placeholder in its resource
        // would make string.Format throw.
        var emailOpening = string.Format(DataLimitEmailText.BlockedEmail_Opening, _externalUrl.Value.TrimEnd('/'));
        EmailStakeholders(DataLimitEmailText.BlockedEmail_Subject, FormatEmailBody(emailOpening));
    }

    static string FormatEmailBody(string opening)
    {
        // Both the warning and the blocked body close with WarningEmail_Close. The opening is
        // inserted as it stands, so any markup in the resource text is kept as HTML.
        return
            $"""
            <div style="font-family: 'segoe ui'">
                {opening}
                <br /><br />
                {DataLimitEmailText.WarningEmail_Close}
                <br /><br />
                {DataLimitEmailText.Regards}
                <br />
                {DataLimitEmailText.Support}
            </div>
            """;
    }

    void EmailStakeholders(string subject, string body)
    {
        IEnumerable<string> distributionList = GetAllAdminsAndModelOwners();
        // The from address comes from _publicationRuleFromAddress. The two nulls and the empty
        // array fill ContentBasedEmailInfo's remaining parameters, and the send runs as
        // DistributeEmailAction through the runner.
        _runner.Run<DistributeEmailAction, EmailInfo>(new ContentBasedEmailInfo(distributionList, subject, body, _publicationRuleFromAddress, null, null, Array.Empty<string>()));
    }

    IEnumerable<string> GetAllAdminsAndModelOwners()
    {
        // Distinct runs on addresses, not users, so a person who is both admin and model owner, or
        // admin in several organisations, gets one mail. Users whose address is null or empty are
        // dropped afterwards.
        return GetAllAdmins()
            .Concat(GetAllModelOwners())
            .Select(_userEmailProvider.GetUserEmail)
            .Distinct()
            .NotNullOrEmpty();
    }

    IEnumerable<User> GetAllAdmins()
    {
        // For each organisation policy, only the principals whose role mapping in that policy
        // holds a built-in admin role are kept. The user directory turns them into users.
        IEnumerable<User> allAdminsUsers = _userDirectory.GetAllUsers(_policyAccess.AllPolicies
            .Where(policy => policy.IsOrganizationPolicy)
            .SelectMany(policy => policy.Principals
                .Where(principal => policy.UserRoleMapping[principal].Any(role => role.Value.IsBuiltInAdminRole))));

        return allAdminsUsers.Where(user => !user.IsInternalUser);
    }

    IEnumerable<User> GetAllModelOwners()
    {
        // Every organisation's model resources are searched through the resource service. OfType
        // keeps only ModelResource, and each model adds all its owners, duplicates included.
        return _organizations.AllOrganizations
            .SelectMany(organization => _insecureResourceService.SearchAllResources(organization.TypedId, ResourceTypeFilter.For<ModelResource>()))
            .OfType<ModelResource>()
            .SelectMany(model => model.ModelOwners);
    }
}
