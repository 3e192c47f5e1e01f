/*
 * Reports a publication rule's failed condition together with its exception.
 */
using System;
using GarmeFen.Resources.PublicationRules;

namespace GarmeFen.Portal.Helpers.PublicationRules;

public interface IPublicationNotifier
{
    void NotifyConditionFailed(PublicationRule publication, Exception exception);
}
