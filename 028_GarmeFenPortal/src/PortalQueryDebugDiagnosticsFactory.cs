/*
 * Produces the portal's query debug diagnostics only when the query diagnostics switch is on, and
 * adds the MDX size diagnostic only when MDX size recording is also enabled.
 */
using System.Collections.Generic;
using System.Web;

using GarmeFen.Portal.Helpers;
using GarmeFen.Resources.Query.DebugDiagnostics;

namespace GarmeFen.Portal
{
    public class PortalQueryDebugDiagnosticsFactory : QueryDebugDiagnosticsFactory
    {
        public override bool DiagnosticsEnabled
        {
            get { return PortalSwitch.QueryDebugDiagnostics.Enabled; }
        }

        public override IEnumerable<IQueryDebugDiagnostic> CreateNewDiagnostics()
        {
            // Checking the switch here means a caller that skips DiagnosticsEnabled still gets an
            // empty sequence while diagnostics are off.
            if (PortalSwitch.QueryDebugDiagnostics.Enabled)
            {
                yield return new QueryPartTypeDiagnostic();
                yield return new QueryPartCountDiagnostic();
                if (PortalSwitch.MdxSizeRecording.Enabled) yield return new MdxSizeDiagnostic();
                yield return new MdxGenerationTimeDiagnostic();
            }
        }
    }
}
