/*
 * Expands a recipient group into final recipients, using a resolver within an organization.
 */
using System.Collections.Generic;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.PublicationRules
{
    public interface IRecipientGroup
    {
        IEnumerable<FinalRecipient> GetRecipients(IRecipientResolver recipientResolver, Organization organization);
    }
}
