using Autofac.AttributeExtensions;
using System.Collections.Generic;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Resources.PublicationRules;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using LinqExtensions = System.Linq.Enumerable;

namespace GarmeFen.Portal.Helpers.PublicationRules;

[SingleInstance(As = [typeof(IPublicationRecipientResolver)])]
internal class PublicationRecipientResolver(IRecipientResolver recipientResolver, IPublicationTimeoutProvider timeoutProvider) : IPublicationRecipientResolver {
	public IEnumerable<FinalRecipientGroup> ResolveRecipientGroups(PublicationRule publicationRule,
		Organization organization,
		IReadOnlyCollection<TriggeredRecipientGroup> triggeredRecipientGroups,
		TaskId taskId) {
		// The result is lazy: each enumeration resolves the recipients again and reads the timeout
		// again.
		return LinqExtensions.Select(triggeredRecipientGroups, recipientGroup => ResolveRecipientGroup(publicationRule, organization, recipientGroup, taskId));
	}

	private FinalRecipientGroup ResolveRecipientGroup(PublicationRule publication, Organization organization, TriggeredRecipientGroup recipientGroup, TaskId taskId) {
		return new FinalRecipientGroup {
			CommonData = GetCommonData(taskId, publication, organization, recipientGroup.TriggeringEvent),
			Recipients = ResolveRecipients(recipientGroup, organization)
		};
	}

	/// <summary>
	/// The timeout is captured per group when it is resolved, so a changed setting affects only
	/// later groups.
	/// </summary>
	private PublicationCommonData GetCommonData(TaskId taskId, PublicationRule publication, Organization organization, PublicationTrigger trigger) {
		return new PublicationCommonData {
			TaskId = taskId,
			PublicationReference = new ResourceReference<PublicationRule>(publication),
			Trigger = trigger,
			OrganizationId = organization.Id,
			Timeout = timeoutProvider.Timeout,
		};
	}

	/// <summary>
	/// Resolves a set of recipients using the provided recipient group and organization.
	/// </summary>
	/// <param name="recipientGroup">The recipient group containing information about recipients.</param>
	/// <param name="organization">The organization to which the recipients belong.</param>
	/// <returns>
	/// An <see cref="IEnumerable{FinalRecipient}"/> containing the final set of resolved recipients.
	/// </returns>
	public IEnumerable<FinalRecipient> ResolveRecipients(IRecipientGroup recipientGroup, Organization organization) {
		// Resolution is delegated to the group itself, which supplies the shared resolver and
		// organization.
		return recipientGroup.GetRecipients(recipientResolver, organization);
	}
}
