/*
 * Diagnostic that throws InvalidBrowserException if any injected browser restriction rejects the
 * current user agent. With an empty set of restrictions it always passes.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac;
using GarmeFen.Portal.Helpers.Compatibility;

namespace GarmeFen.Portal.Pages.Diagnostics
{
    public class BrowserValid : IDiagnostic
    {
        private readonly IEnumerable<IBrowserRestriction> _restrictions;
        private readonly IUserAgent _userAgent;

        public BrowserValid(IEnumerable<IBrowserRestriction> restrictions, IUserAgent userAgent)
        {
            _restrictions = restrictions;
            _userAgent = userAgent;
        }

        public void Execute()
        {
            // Stops checking at the first restriction that rejects the agent.
            if (_restrictions.Any(r => !r.IsValid(_userAgent)))
            {
                throw new InvalidBrowserException();
            }
        }
    }
}
