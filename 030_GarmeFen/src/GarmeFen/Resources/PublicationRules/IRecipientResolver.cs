/*
 * Resolves final recipients from a security principal name within an organization, from an email
 * address or from a Slack identifier.
 */
using System.Collections.Generic;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.PublicationRules
{
    public interface IRecipientResolver
    {
        IEnumerable<FinalRecipient> ForSecurityPrincipal(string userName, Organization organization);
        IEnumerable<FinalRecipient> ForEmail(string email);
        IEnumerable<FinalRecipient> ForSlack(string slack);
    }
}
