/*
 * Attaches the trigger that fired to a recipient group. Recipients come unchanged from the wrapped
 * group, and the trigger is simply kept for callers to read.
 */
using System.Collections.Generic;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.PublicationRules
{
	public class TriggeredRecipientGroup : IRecipientGroup
	{
		private readonly IRecipientGroup recipientGroup;

		public TriggeredRecipientGroup(IRecipientGroup recipientGroup, PublicationTrigger triggeringEvent)
		{
			this.recipientGroup = recipientGroup;
			TriggeringEvent = triggeringEvent;
		}

		public PublicationTrigger TriggeringEvent { get; private set; }

		public IEnumerable<FinalRecipient> GetRecipients(IRecipientResolver recipientResolver, Organization organization)
		{
			return recipientGroup.GetRecipients(recipientResolver, organization);
		}
	}
}
