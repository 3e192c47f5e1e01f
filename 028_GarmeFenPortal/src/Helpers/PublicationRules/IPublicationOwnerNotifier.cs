/*
 * Notifies a publication rule's owner about distribution. It sends either a single message or the
 * distribution descriptions together with the recipients that were not distributed to.
 */
using System.Collections.Generic;
using GarmeFen.Resources.PublicationRules;

namespace GarmeFen.Portal.Helpers.PublicationRules;

public interface IPublicationOwnerNotifier
{
    void NotifyDistributionInfo(PublicationRule publication, string message);
    void NotifyDistributionInfo(
        PublicationRule publication, 
        IReadOnlyCollection<string> distributionDescriptions,
        IReadOnlyCollection<string> nonDistributedRecipients);
}
