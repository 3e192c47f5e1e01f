/*
 * Resolves a publication rule's triggered recipient groups into final recipient groups, within an
 * Organization and for a background TaskId. It can also expand one recipient group into final
 * recipients.
 */
using System.Collections.Generic;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Security;
using GarmeFen.Resources.PublicationRules;

namespace GarmeFen.Portal.Helpers.PublicationRules;

public interface IPublicationRecipientResolver
{
    IEnumerable<FinalRecipientGroup> ResolveRecipientGroups(
        PublicationRule publicationRule, 
        Organization organization, 
        IReadOnlyCollection<TriggeredRecipientGroup> triggeredRecipientGroups, 
        TaskId taskId);

    IEnumerable<FinalRecipient> ResolveRecipients(IRecipientGroup recipientGroup, Organization organization);
}
