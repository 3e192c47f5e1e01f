/*
 * Three diagnostics configurations and a checker that ensures diagnostics pass for the chosen
 * configuration.
 */
namespace GarmeFen.Portal.Pages.Diagnostics
{
    public enum DiagnosticsConfig
    {
        Portal,
        ConsumerView,
        Minimal
    }
    
    public interface IDiagnosticsChecker
    {
        void EnsureDiagnosticsPass(DiagnosticsConfig diagnosticsConfig);
    }
}
