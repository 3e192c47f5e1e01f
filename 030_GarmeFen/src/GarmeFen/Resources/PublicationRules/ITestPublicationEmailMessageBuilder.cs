/*
 * Builds a details string for a test publication from the rule, the queued publication and a
 * recipient filter provider.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Query.Filters;

namespace GarmeFen.Resources.PublicationRules
{
    public interface ITestPublicationEmailMessageBuilder
    {
        string TestPublicationDetails(PublicationRule publicationRule, IQueuedPublication publication, IFilterProvider recipientFilterProvider);
    }
}
