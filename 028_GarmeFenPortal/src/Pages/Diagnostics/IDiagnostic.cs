/*
 * One diagnostic, run through a parameterless Execute.
 */
namespace GarmeFen.Portal.Pages.Diagnostics
{
    public interface IDiagnostic
    {
        void Execute();
    }
}
