/*
 * Decides from a set of possibly null email addresses whether to block them.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Helpers.Email;

public interface IEmailDomainRestrictor
{
    bool ShouldBlock(IEnumerable<string?> emailAddresses);
}
