/*
 * Implements the email domain restrictor by never blocking, whatever addresses are passed, even
 * null.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Helpers.Email
{
    public class UnrestrictedDomainRestrictor : IEmailDomainRestrictor
    {
        public bool ShouldBlock(IEnumerable<string> emailAddresses)
        {
            return false;
        }
    }
}
