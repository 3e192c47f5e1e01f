/*
 * Renders a print model to a string, with the same signature as the print view renderer.
 */
using GarmeFen.Portal.Pages.Printing;

namespace GarmeFen.Portal.Printing
{
    public interface IRazorPrintViewRenderer
    {
        string Render(PrintModel printModel);
    }
}
