/*
 * Wraps a recipient group with the trigger that caused the publication: either a set of events or
 * an immediate send by the current user.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.PublicationRules
{
    public static class RecipientGroupExtensions
    {
        public static TriggeredRecipientGroup ToEventTriggeredRecipientGroup(this IRecipientGroup recipient, IEnumerable<ResourceReference<Resource>> triggeringEvents)
        {
            // The events are copied into a list at call time, so later changes to the source
            // sequence do not alter the trigger.
            return new TriggeredRecipientGroup(recipient, new EventPublicationTrigger
            {
                TriggeringEvents = triggeringEvents.ToList()
            });
        }

        public static TriggeredRecipientGroup ToSendNowTriggeredRecipientGroup(this IRecipientGroup recipient)
        {
            return new TriggeredRecipientGroup(recipient, new SendNowPublicationTrigger(User.CurrentUser));
        }
    }
}
