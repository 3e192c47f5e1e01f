/*
 * Sends publication emails through a background runner. One class reports distribution results for
 * a publication rule, and the other reports a failed publication condition. Both use the rule's
 * own from-address, falling back to the configured default, and put that same address in both
 * address slots of the email. They then queue a DistributeEmailAction with it. The distribution
 * report either takes a caller-built message or composes one listing who received the publication
 * and who did not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Email;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources.Events;
using GarmeFen.Resources.PublicationRules;
using Pelvazo.Exceptions;
using Pelvazo.Text;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Helpers.PublicationRules
{
    [SingleInstance(As = [typeof(IPublicationOwnerNotifier)])]
    internal class PublicationOwnerNotifier : IPublicationOwnerNotifier
    {
        private readonly IBackgroundRunner _runner;
        private readonly PublicationRuleFromAddress _publicationRuleFromAddress;

        public PublicationOwnerNotifier(IBackgroundRunner runner, PublicationRuleFromAddress publicationRuleFromAddress)
        {
            _runner = runner;
            _publicationRuleFromAddress = publicationRuleFromAddress;
        }

        public void NotifyDistributionInfo(PublicationRule publication, string message)
        {
            NotifyDistributionInfo(publication, GetSubject(publication), message);
        }

        public void NotifyDistributionInfo(
            PublicationRule publication,
            IReadOnlyCollection<string> distributionDescriptions,
            IReadOnlyCollection<string> nonDistributedRecipients)
        {
            var subject = GetSubject(publication);
            // With no descriptions, the list is replaced by the None text. Likewise, an empty set
            // of non-distributed recipients yields the all-distributed suffix instead of a
            // not-distributed sentence listing them.
            var distributedTo = distributionDescriptions.Any() ? distributionDescriptions.FormatHtmlList() : PublishingText.None;
            var notDistributedToMessage = nonDistributedRecipients.Any()
                ? PublishingText.Message_NotDistributed.FormatWith(nonDistributedRecipients.FormatHtmlList())
                : PublishingText.Message_AllDistributedSuffix;

            // The placeholders receive, in order: the subject, organization name, folder path, the
            // distributed list and the not-distributed part.
            var message = PublishingText.Message_DistributionResults.FormatWith(
                subject,
                publication.Organization.Name.Value,
                publication.FolderPath,
                distributedTo,
                notDistributedToMessage);

            NotifyDistributionInfo(publication, subject, message);
        }

        private void NotifyDistributionInfo(PublicationRule publication, string subject, string message)
        {
            // A rule whose FromAddress is empty sends from the configured
            // PublicationRuleFromAddress instead.
            var fromAddress = publication.FromAddress.NullIfEmpty() ?? _publicationRuleFromAddress;

            var email = new ContentBasedEmailInfo(
                fromAddress,
                subject,
                message,
                fromAddress);

            _runner.Run<DistributeEmailAction, EmailInfo>(email, true);
        }

        private static string GetSubject(PublicationRule publication)
        {
            return PublishingText.Subject_DistributionResults.FormatWith(publication.Name.Value);
        }
    }

    [SingleInstance(As = [typeof(IPublicationNotifier)])]
    public class PublicationNotifier : IPublicationNotifier
    {
        private readonly PublicationRuleFromAddress _publicationRuleFromAddress;
        private readonly IIsInCloudSetting _isInCloud;
        private readonly IBackgroundRunner _runner;

        public PublicationNotifier(PublicationRuleFromAddress publicationRuleFromAddress, IIsInCloudSetting isInCloud, IBackgroundRunner runner)
        {
            _publicationRuleFromAddress = publicationRuleFromAddress;
            _isInCloud = isInCloud;
            _runner = runner;
        }

        public void NotifyConditionFailed(PublicationRule publication, Exception exception)
        {
            var publicationDescription = $"{publication.Name.Value} ({publication.FolderPath})";
            // Starts with the generic message. It is replaced by the specific one only when the
            // exception is a ConditionFailedException whose condition has a readable resource;
            // that resource is then described as its name plus folder path, like the publication
            // itself.
            var message = string.Format(PublishingText.Message_ConditionFailedGeneric, publicationDescription);

            var conditionFailedEx = exception as ConditionFailedException;
            if (conditionFailedEx != null)
            {
                var conditionResource = conditionFailedEx.Condition.ResourceForRead;
                if (conditionResource != null)
                {
                    var conditionResourceDescription = $"{conditionResource.Name.Value} ({conditionResource.FolderPath})";
                    message = string.Format(PublishingText.Message_ConditionFailed, conditionResourceDescription, publicationDescription);
                }
            }

            // Outside the cloud, the sending computer's name is appended to the message.
            if (!_isInCloud.Value)
            {
                message += string.Format(PublishingText.Message_SendingServer, SystemInformation.ComputerName);
            }

            // Details come from the exception itself or, failing that, from its direct inner
            // exception. Deeper nesting is not searched, and without a LocalizedException no
            // details are added.
            var localizedException = exception as LocalizedException ?? exception.InnerException as LocalizedException;
            if (localizedException != null)
            {
                message += string.Format(PublishingText.Message_FailureDetails, localizedException.LogMessage);
            }

            var fromAddress = publication.FromAddress.NullIfEmpty() ?? _publicationRuleFromAddress;
            var email = new ContentBasedEmailInfo(
                fromAddress,
                PublishingText.Subject_ConditionFailed,
                message,
                fromAddress);

            // Sent with the fixed condition-failed subject rather than one naming the publication.
            _runner.Run<DistributeEmailAction, EmailInfo>(email, true);
        }
    }
}
