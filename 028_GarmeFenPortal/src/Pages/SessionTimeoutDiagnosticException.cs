/*
 * Diagnostic exception carrying the shared session-timeout text; Framework throws it for unknown
 * postback page keys.
 */
using GarmeFen.Portal.FrameworkScripts;
using GarmeFen.Portal.Pages.Diagnostics;

namespace GarmeFen.Portal.Pages
{
    public class SessionTimeoutDiagnosticException : DiagnosticException
    {
        public SessionTimeoutDiagnosticException()
            : base(CommonText.Error_SessionTimeout)
        {
        }
    }
}
