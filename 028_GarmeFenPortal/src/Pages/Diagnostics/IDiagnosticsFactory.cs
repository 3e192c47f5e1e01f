/*
 * Creates the diagnostics to run for a given configuration.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Pages.Diagnostics
{
    public interface IDiagnosticsFactory
    {
        IEnumerable<IDiagnostic> Create(DiagnosticsConfig diagnosticsConfig);
    }
}
