/*
 * Publishes a publication rule for an organization, either to the triggered recipient groups or as
 * a test to one user, and reports a failed condition along with its exception.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.PublicationRules
{
    public interface IPublicationRulePublisher
    {
        void NotifyConditionFailed(PublicationRule publication, Exception exception);
        void Publish(PublicationRule publication, Organization organization, IReadOnlyList<TriggeredRecipientGroup> triggeredRecipientGroups);
        void PublishTest(PublicationRule publication, Organization organization, User user);
    }
}
