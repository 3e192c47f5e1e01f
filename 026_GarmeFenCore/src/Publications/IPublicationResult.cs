/*
 * Settable outcome of a publication: recipient email, failure details, sender name, and the
 * resource references whose conditions were met.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Publications
{
    public interface IPublicationResult
    {
        string Email { get; set; }
        string FailureDetails { get; set; }
        string SentByUserName { get; set; }
        List<ResourceReference<Resource>> ConditionsMet { get; set; }
    }
}
