/*
 * Runs one publication rule: it announces the run on a per-run messenger, checks the attachments,
 * resolves recipients into queued items, queues the items whose recipients are valid and reports
 * the outcome to the rule's owner. The public Publish and PublishTest share one private pipeline
 * and differ only in the recipient groups and the selector applied to each queued item. A fresh
 * task id ties the messenger and recipient resolution to one run. Failures raised after the start
 * message go to both the messenger and the owner, not to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PublicationRules;
using GarmeFen.Resources.PublicationRules;
using GarmeFen.Resources.PublicationRules.Status;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers.PublicationRules
{
    /// <summary>
    /// Registered as a single shared instance; it keeps only readonly dependencies, so concurrent
    /// runs share no per-run state here.
    /// </summary>
    [Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(IPublicationRulePublisher) })]
    internal class PublicationRulePublisher : IPublicationRulePublisher
    {
        private readonly IPublicationEnqueuer enqueuer;
        private readonly IPublicationRecipientResolver recipientResolver;
        private readonly IResourcePathFactory resourcePathFactory;
        private readonly IPublicationOwnerNotifier publicationOwnerNotifier;
        private readonly IMessengerFactory messengerFactory;
        private readonly IPublicationNotifier publicationNotifier;

        public PublicationRulePublisher(IPublicationEnqueuer enqueuer, IPublicationRecipientResolver recipientResolver, IResourcePathFactory resourcePathFactory,
            IPublicationOwnerNotifier publicationOwnerNotifier, IMessengerFactory messengerFactory, IPublicationNotifier publicationNotifier)
        {
            this.enqueuer = enqueuer;
            this.recipientResolver = recipientResolver;
            this.resourcePathFactory = resourcePathFactory;
            this.publicationOwnerNotifier = publicationOwnerNotifier;
            this.messengerFactory = messengerFactory;
            this.publicationNotifier = publicationNotifier;
        }

        public void Publish(PublicationRule publication, Organization organization, IReadOnlyList<TriggeredRecipientGroup> triggeredRecipientGroups)
        {
            // The identity selector leaves each queued item as the destination built it.
            Publish(publication, organization, triggeredRecipientGroups, q => q);
        }

        public void PublishTest(PublicationRule publication, Organization organization, User user)
        {
            // Owner notification is forced on for test runs, and the change stays on the passed
            // rule object.
            publication.NotifyOwnerOfDistributionInfo = true;
            var triggeredRecipientGroup = new[] { new TriggeredRecipientGroup(GetRecipientGroupForTestPublication(publication), new SendNowPublicationTrigger(user)) };
            // Every queued item is redirected through ForTestPublication with the requesting
            // user's active email.
            Publish(publication, organization, triggeredRecipientGroup, q => q.ForTestPublication(user.ActiveEmail));
        }

        private void Publish(PublicationRule publication, Organization organization, IReadOnlyList<TriggeredRecipientGroup> triggeredRecipientGroups,
            Func<IQueuedPublication, IQueuedPublication> selector)
        {
            // Each run gets a new task id; the messenger and the recipient resolver both use it,
            // so their messages belong to the same run.
            var taskId = TaskId.New();
            // The trigger caption and the start message are built before the try block, so
            // exceptions from them reach the caller instead of the failure handlers.
            var trigger = GetTriggerCaption(triggeredRecipientGroups);
            var messenger = messengerFactory.ForTask(taskId);
            SendBurstStartedMessage(publication, messenger, trigger);
            try
            {
                // The attachment check runs before any recipient is resolved, so one deleted or
                // unusable attachment stops the whole run and nothing is queued.
                EnsureAttachmentsCanBeDistributed(publication);
                EnqueuePublications(publication, organization, triggeredRecipientGroups, selector, taskId, messenger);
            }
            catch(Exception ex)
            {
                messenger.Send(new FailedToStartPublication(ex.Message));
                // The owner receives the exception message embedded in the failure text, whatever
                // the rule's notification setting.
                publicationOwnerNotifier.NotifyDistributionInfo(publication, PublishingText.Message_PublicationFailed.FormatWith(ex.Message));
            }
        }

        private static string GetTriggerCaption(IReadOnlyList<TriggeredRecipientGroup> triggeredRecipientGroups)
        {
            // Captions from all groups are flattened and deduplicated in order of first
            // appearance, e.g. groups with ["Schedule"] and ["Schedule", "Manual"] give "Schedule,
            // Manual".
            return triggeredRecipientGroups.SelectMany(recipientGroup => recipientGroup.TriggeringEvent.TriggerCaptions).Distinct().Join(", ");
        }

        private void SendBurstStartedMessage(PublicationRule publication, IMessenger messenger, string trigger)
        {
            messenger.Send(new BurstStarted(publication.Id, publication.Name.Value, PublicationPath(publication), trigger, 0));
        }

        private void EnqueuePublications(PublicationRule publicationRule, Organization organization, IReadOnlyCollection<TriggeredRecipientGroup> triggeredRecipientGroups, 
            Func<IQueuedPublication, IQueuedPublication> selector, TaskId taskId, IMessenger messenger)
        {
            // Resolved groups are materialized once because they are read again when notifying the
            // owner.
            var finalRecipientGroups = recipientResolver.ResolveRecipientGroups(publicationRule, organization, triggeredRecipientGroups, taskId).ToArray();
            var queuedPublications = GetQueuedPublications(publicationRule, selector, finalRecipientGroups);
            var relPublicationPath = PublicationPath(publicationRule);
            SendNonDirectoryRecipientsMessage(messenger, queuedPublications, relPublicationPath);
            SendInvalidRecipientMessages(messenger, queuedPublications, relPublicationPath);

            // The valid and invalid sets are split after both log messages have been sent, so
            // invalid recipients are logged even when nothing is queued.
            var validRecipientPublications = queuedPublications.Where(publication => publication.HasValidRecipient).ToArray();
            // Except compares items by their equality and returns distinct items, so the invalid
            // set is whatever is not in the valid array.
            var invalidRecipientPublications = queuedPublications.Except(validRecipientPublications).ToArray(); 
            EnqueueValidRecipientPublications(messenger, validRecipientPublications);
            NotifyOwnerDistribution(publicationRule, organization, finalRecipientGroups, validRecipientPublications, invalidRecipientPublications);
        }

        private void EnqueueValidRecipientPublications(IMessenger messenger, IReadOnlyList<IQueuedPublication> validRecipientPublications)
        {
            // With no valid items the run is marked as failed on the messenger, and the enqueuer
            // is not called.
            if(validRecipientPublications.Any())
            {
                enqueuer.Enqueue(validRecipientPublications);
                UpdateQueuedPublicationsCount(messenger, validRecipientPublications);
            }
            else
            {
                MarkAsFailedForNoValidRecipients(messenger);
            }
        }

        private static void UpdateQueuedPublicationsCount(IMessenger messenger, IReadOnlyList<IQueuedPublication> validRecipientPublications)
        {
            // The reported count is the number of valid items handed to the enqueuer.
            messenger.Send(new PublicationsQueued(validRecipientPublications.Count));
        }

        private static IReadOnlyCollection<IQueuedPublication> GetQueuedPublications(PublicationRule publicationRule, Func<IQueuedPublication, IQueuedPublication> selector,
            IEnumerable<FinalRecipientGroup> finalRecipientGroups)
        {
            // The selector is applied after the destination builds the items, so test redirection
            // affects every item before security is applied.
            var queuedPublications = finalRecipientGroups.SelectMany(resolvedGroup => GetQueuePublications(publicationRule.Destination, resolvedGroup)).Select(selector).ToArray();
            // Cube security is applied only to items that have a recipient user, working on the
            // materialized array so the returned items are the ones acted on.
            queuedPublications.Where(q => q.HasRecipientUser).ForEach(q =>
            {
                q.ApplyRecipientCubeSecurity();
            });
            return queuedPublications;
        }

        private static void SendNonDirectoryRecipientsMessage(IMessenger messenger, IEnumerable<IQueuedPublication> publications, IResourcePath publicationPath)
        {
            // One log line is written for the whole run, not one per recipient.
            if(RecipientsContainDirectoryAndNonDirectoryUsers(publications))
            {
                messenger.Send(new PublicationTextLogMessage(PublicationRuleText.Message_NonDirectoryRecipientsUsed.FormatWith(publicationPath)));
            }
        }

        private static void SendInvalidRecipientMessages(IMessenger messenger, IEnumerable<IQueuedPublication> publications, IResourcePath publicationRulePath)
        {
            // One message per invalid item, using its recipient caption.
            publications.Where(publication => !publication.HasValidRecipient).ForEach(publication =>
            {
                messenger.Send(new InvalidRecipientMessage(publicationRulePath, publication.RecipientCaption));
            });
        }

        private static void MarkAsFailedForNoValidRecipients(IMessenger messenger)
        {
            messenger.Send(new FailedToStartPublication(PublishingText.Message_NoValidRecipients));
        }

        private void NotifyOwnerDistribution(PublicationRule publicationRule, Organization organization, IReadOnlyList<FinalRecipientGroup> resolvedRecipientGroups,
            IReadOnlyList<IQueuedPublication> validRecipientPublications, IReadOnlyList<IQueuedPublication> invalidRecipientPublications)
        {
            // When the resolved groups have no recipients, the owner is told regardless of
            // NotifyOwnerOfDistributionInfo, and the detailed report is skipped.
            if(!resolvedRecipientGroups.HasRecipients())
            {
                publicationOwnerNotifier.NotifyDistributionInfo(publicationRule, PublishingText.Message_NoValidRecipients);
                return;
            }
            if(publicationRule.NotifyOwnerOfDistributionInfo)
            {
                NotifyOwnerOfDistribution(publicationRule, organization, resolvedRecipientGroups, validRecipientPublications, invalidRecipientPublications);
            }
        }

        private IResourcePath PublicationPath(PublicationRule publicationRule)
        {
            // Unsaved rules have no resource id, so they yield a null path, which then flows into
            // the start and log messages.
            return publicationRule.IsPersisted ? resourcePathFactory.Create(publicationRule.Id) : null;
        }

        private static void EnsureAttachmentsCanBeDistributed(PublicationRule publication)
        {
            foreach(var resourceReference in publication.Attachments)
            {
                // Existence is checked before the security checks; the first failing attachment
                // ends the loop.
                if(!resourceReference.ResourceExists)
                    throw new ResourceDeletedException(resourceReference.Name);
                // Both checks are made against the rule's run-as user, not the user who started
                // the run.
                SecurityService.EnsureCanUse(resourceReference.ResourceProperties, publication.RunAsUser);
                SecurityService.EnsureCanDistribute(resourceReference.ResourceProperties, publication.RunAsUser);
            }
        }

        private static IRecipientGroup GetRecipientGroupForTestPublication(PublicationRule publication)
        {
            if(publication.IsMemberPublication)
            {
                // A test run takes only the first NumberTestSlices members; a value of zero or
                // less gives an empty slice list.
                return new SliceRecipients(publication.RecipientMembers.Take(publication.NumberTestSlices).ToList(), publication.SlicingCatalog);
            }
            // Non-member publications send the test to all recipients.
            return new AllTokenRecipients(publication.AllRecipients);
        }

        private static bool RecipientsContainDirectoryAndNonDirectoryUsers(IEnumerable<IQueuedPublication> queueItems)
        {
            // Grouping on a boolean gives at most two groups, so more than one means both kinds
            // are present; e.g. items with HasRecipientUser true, true, false give two groups and
            // true, while an empty sequence gives none and false.
            return queueItems.GroupBy(q => q.HasRecipientUser).CountExceeds(1);
        }

        private static IEnumerable<IQueuedPublication> GetQueuePublications(PublicationDestination publicationDestination, FinalRecipientGroup finalRecipientGroup)
        {
            // The destination turns a group's shared data and recipients into queued items.
            return publicationDestination.GetQueueItems(finalRecipientGroup.CommonData, finalRecipientGroup.Recipients);
        }

        public void NotifyConditionFailed(PublicationRule publication, Exception exception)
        {
            // Condition failures bypass the run pipeline: no task id or messenger is created.
            publicationNotifier.NotifyConditionFailed(publication, exception);
        }

        private void NotifyOwnerOfDistribution(PublicationRule publication, Organization organization, IEnumerable<FinalRecipientGroup> resolvedRecipientGroups,
            IEnumerable<IQueuedPublication> validRecipientPublications, IEnumerable<IQueuedPublication> invalidRecipientPublications)
        {
            // Succeeded entries are destination captions, while failed entries below are recipient
            // captions.
            var succeeded = validRecipientPublications.Select(p => p.DestinationCaption(resourcePathFactory)).ToArray();
            // Failed entries combine invalid queued items with member slices that were resolved
            // but never distributed.
            var failed = invalidRecipientPublications.Select(p => p.RecipientCaption)
                .Concat(NonDistributedSliceRecipients(publication, organization, resolvedRecipientGroups).Select(r => r.Caption))
                .ToArray(); 
            publicationOwnerNotifier.NotifyDistributionInfo(publication, succeeded, failed);
        }

        private IEnumerable<FinalRecipient> NonDistributedSliceRecipients(PublicationRule publication, Organization organization, IEnumerable<FinalRecipientGroup> resolvedRecipientGroups)
        {
            // Only member publications can leave slices undistributed; others add nothing to the
            // failed list.
            if(!publication.IsMemberPublication)
                return Array.Empty<FinalRecipient>();
            var allSliceRecipients = new SliceRecipients(publication.RecipientMembers, publication.SlicingCatalog);
            // All slices from the full member list are resolved and the ones already in the run's
            // groups are removed by equality, e.g. a test run limited to 2 of 5 members would list
            // the recipients resolved for the other 3 as failed.
            return recipientResolver.ResolveRecipients(allSliceRecipients, organization).Except(resolvedRecipientGroups.SelectMany(g => g.Recipients));
        }
    }
}
