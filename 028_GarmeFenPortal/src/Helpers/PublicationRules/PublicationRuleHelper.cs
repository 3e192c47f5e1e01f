/*
 * Evaluates publication rules and passes them to the rule publisher, either as a test send to one
 * user or as a real send. SendTest and SendNow queue the work on the thread pool and return at
 * once. The Safe wrappers then set the offline security flag, override the organization with the
 * policy's and open a fake HTTP context for the acting user, and they log any exception rather
 * than let it escape the pool thread. A real send first evaluates the rule's state conditional
 * events, possibly once per slicing member, and publishes only when they fire. TestAllPublications
 * instead sends a test of every enabled rule to one recipient on the calling thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Serilog;
using Serilog.Events;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Http;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using static System.Environment;
using static GarmeFen.Resources.PublicationRules.RecipientGroupExtensions;
using static Pelvazo.Collections.CollectionExtensions;
using static Pelvazo.Text.StringExtensions;

namespace GarmeFen.Portal.Helpers.PublicationRules
{
    public static class PublicationRuleHelper
    {
        /// <summary>
        /// Composite format for one condition's line in the result details: {0} is the event name,
        /// {1} is whether it triggered and {2} is the event's own detail text. For example, an
        /// event named Stock that fired renders as a dash, then Stock:, then True in bold, with the
        /// detail on an indented next line.
        /// </summary>
        const string ConditionDetails = "&nbsp;-&nbsp;{0}:&nbsp;<b>{1}</b><br/>&nbsp;&nbsp;&nbsp;{2}";
        
        /// <summary>
        /// Fire and forget: the caller gets no result and no exception. UnsafeQueueUserWorkItem
        /// does not flow the caller's execution context, so the worker builds its own organization
        /// and user context.
        /// </summary>
        public static void SendTest(this Resources.PublicationRules.PublicationRule publication, User sendingUser)
        {
            ThreadPool.UnsafeQueueUserWorkItem(_=>EvaluateSendTestSafe(publication, sendingUser), null);
        }
        /// <summary>
        /// Queues the same way as SendTest, but the rule is later published for real under its
        /// RunAsUser.
        /// </summary>
        public static void SendNow(this Resources.PublicationRules.PublicationRule publication)
        {
            ThreadPool.UnsafeQueueUserWorkItem(_ => EvaluateSendNowSafe(publication), null);
        }

        /// <summary>
        /// Unlike SendTest, this runs on the calling thread. It returns the number of enabled rules
        /// found, and that count includes rules whose test send failed.
        /// </summary>
        public static int TestAllPublications(Resources.PublicationRules.IPublicationRulePublisher publisher, User recipient)
        {
            List<Resources.PublicationRules.PublicationRule> publications;
            // The search runs inside a system user context. That scope closes before publishing,
            // so each test send runs in the caller's own context.
            using (new SystemUserContext())
            {
                // Disabled rules are dropped, and the rest are cloned so the test sends work on
                // copies rather than on the instances the search returned.
                publications = CurrentUserResourceService.Static
                    .SearchAllResources(Organization.Current.TypedId, new GarmeFen.Core.Persistence.SearchFilters.CachedResourceTypeFilter<Resources.PublicationRules.PublicationRule>())
                    .OfType<Resources.PublicationRules.PublicationRule>()
                    .Where(p=>!p.Disabled)
                    .Select(r=>(Resources.PublicationRules.PublicationRule)r.Clone()).ToList();
            }
            foreach (var publication in publications)
            {
                // A failing rule is logged and skipped, so the remaining rules are still tested.
                try
                {
                    publisher.PublishTest(publication, publication.Organization, recipient);
                }
                catch (Exception e)
                {
                    Log.Fatal(e, "Error testing publication {ResourceId} to {@Recipient}", publication.Id, recipient.FullName);
                }
            }
            return publications.Count;
        }

        /// <summary>
        /// The using scopes are disposed even when the test throws. Exceptions are caught and
        /// logged because an unhandled exception on a pool thread would end the process.
        /// </summary>
        static void EvaluateSendTestSafe(Resources.PublicationRules.PublicationRule publication, User sendingUser)
        {
            try
            {
                SecurityContextHelper.GenerateForOfflineUser = true;
                using (Organization.OverrideCurrent(publication.Policy.Organization))
                using (new FakeOrgHttpContext(sendingUser, publication.Organization))
                {
                    EvaluateSendTest(publication, sendingUser);
                }
            }
            catch (Exception e)
            {
                Log.Fatal(e, "Error testing publication {ResourceId} from {FromUser}", publication.Id, sendingUser.FullName);
            }
        }
        static void EvaluateSendTest(Resources.PublicationRules.PublicationRule publication, User user)
        {
            Resources.PublicationRules.PublicationRule.Publisher.PublishTest(publication, publication.Organization, user);
        }

        /// <summary>
        /// Same wrapper as EvaluateSendTestSafe, except that the fake HTTP context is built for the
        /// rule's RunAsUser, who is also named in the error log.
        /// </summary>
        static void EvaluateSendNowSafe(Resources.PublicationRules.PublicationRule publication)
        {
            try
            {
                SecurityContextHelper.GenerateForOfflineUser = true;
                using (Organization.OverrideCurrent(publication.Policy.Organization))
                using (new FakeOrgHttpContext(publication.RunAsUser, publication.Organization))
                {
                    EvaluateSendNow(publication);
                }
            }
            catch (Exception e)
            {
                Log.Fatal(e, "Error sending publication {ResourceId} running as {RunAsUser}", publication.Id, publication.RunAsUser.FullName);
            }
        }
        /// <summary>
        /// There are three cases. With no conditional events, all recipients get the rule
        /// unconditionally. A member publication with FilterConditions evaluates the events once
        /// per slicing member and publishes one group per member that triggers. Otherwise the
        /// events are evaluated once without a member, and all recipients get the rule only if they
        /// trigger.
        /// </summary>
        static void EvaluateSendNow(Resources.PublicationRules.PublicationRule publication)
        {
            if (publication.StateConditionalEvents.Any())
            {
                if (publication.FilterConditions && publication.IsMemberPublication)
                {
                    var triggeredRecipientGroups = publication
                        .SlicingMembers
                        .Where(recipient => TestEvaluateStateConditionalEvents(publication, false, recipient).Triggered)
                        .Select((member, triggeringEvents) => ToSendNowTriggeredRecipientGroup(publication, member))
                        .ToList();

                    // An empty list means no member triggered, and then nothing is published.
                    if (triggeredRecipientGroups.Any())
                    {
                        Resources.PublicationRules.PublicationRule.Publisher.Publish(
                            publication,
                            publication.Organization,
                            triggeredRecipientGroups);
                    }
                }
                else if (TestEvaluateStateConditionalEvents(publication, false).Triggered)
                {
                    SendToAllRecipientsGroup(publication);
                }
            }
            else
            {
                SendToAllRecipientsGroup(publication);
            }
        }

        /// <summary>
        /// Wraps the single member as the recipient set, keyed by the rule's slicing catalog. Slack
        /// destinations get Slack-specific slice recipients, and all other destinations get the
        /// default kind.
        /// </summary>
        private static Resources.PublicationRules.TriggeredRecipientGroup ToSendNowTriggeredRecipientGroup(
            Resources.PublicationRules.PublicationRule publication,
            Pelvazo.Query.CubeModel.IPelvazoMember member)
        {
            return publication.Destination is Resources.PublicationRules.SlackPublicationDestination
                ? new Resources.PublicationRules.SlackSliceRecipients(member.ToEnumerable(), publication.SlicingCatalog).ToSendNowTriggeredRecipientGroup()
                : new Resources.PublicationRules.SliceRecipients(member.ToEnumerable(), publication.SlicingCatalog).ToSendNowTriggeredRecipientGroup();
        }

        /// <summary>
        /// Builds the destination's all-recipients group and publishes it as a one-element
        /// sequence.
        /// </summary>
        static void SendToAllRecipientsGroup(Resources.PublicationRules.PublicationRule publication)
        {
            var emailRecipients = publication.Destination.AllRecipientsGroup(publication);
            Resources.PublicationRules.PublicationRule.Publisher.Publish(publication, publication.Organization, emailRecipients.ToSendNowTriggeredRecipientGroup().ToEnumerable());
        }

        /// <summary>
        /// Evaluates in a system user context, adding the member filter only when a recipient is
        /// given. When fullDetailsRequired is false, the loop stops at the first event that
        /// triggers, so Triggered is true if any event fired. With no events the result is not
        /// triggered, with empty details.
        /// </summary>
        static StateConditionalEventResult TestEvaluateStateConditionalEvents(Resources.PublicationRules.PublicationRule publication, bool fullDetailsRequired, Pelvazo.Query.CubeModel.IPelvazoMember recipient = null)
        {
            //need to test events without context of user
            using (new SystemUserContext())
            {
                bool triggeredAny = false;
                var resultDetails = new List<string>();
                foreach (var conditionalEvent in publication.StateConditionalEvents)
                {
                    // The clone's filters are cleared and rebuilt, so the rule's stored event
                    // keeps its own providers.
                    var testEvent = conditionalEvent.CloneEvent();
                    testEvent.FilterProviders.Clear();
                    
                    //filter on user:
                    if(recipient!=null)
                    {
                        var memberFilterProvider = new Resources.Query.Filters.MemberFilterProvider(recipient, publication.SlicingCatalog);
                        testEvent.FilterProviders.Add(memberFilterProvider);
                    }

                    //filter on publication:
                    testEvent.FilterProviders.Add(publication);
                    triggeredAny = testEvent.TestEvaluate(out string testEventResultDetail);

                    var message = string.Format(
                        ConditionDetails,
                        conditionalEvent.Name.Value,
                        triggeredAny.ToString(CurrentCultures.Content),
                        testEventResultDetail);

                    if (triggeredAny && !fullDetailsRequired)
                        //no need to continue evaluating remaining conditional events
                        break;
                    
                    resultDetails.Add(message);
                }
                    
                // The per-event lines are joined with two HTML line breaks, which leaves a blank
                // line between events.
                return new StateConditionalEventResult(triggeredAny, resultDetails.Join("<br/><br/>"));
            }
        }
    }

    /// <summary>
    /// Result of condition evaluation: whether it triggered, plus HTML-formatted details per event.
    /// Both values are set only in the constructor.
    /// </summary>
    public class StateConditionalEventResult
    {
        public StateConditionalEventResult(bool result, string resultDetails)
        {
            Triggered = result;
            ResultDetails = resultDetails;
        }

        public bool Triggered { get; }
        public string ResultDetails { get; private set; }
    }
}
