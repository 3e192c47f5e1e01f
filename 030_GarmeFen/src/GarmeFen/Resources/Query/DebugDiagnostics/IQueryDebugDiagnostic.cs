/*
 * A diagnostic that is started and stopped with a DiagnosticContext.
 */
namespace GarmeFen.Resources.Query.DebugDiagnostics
{
    public interface IQueryDebugDiagnostic
    {
        void StartDiagnostic(DiagnosticContext context);
        void StopDiagnostic(DiagnosticContext context);
    }
}
