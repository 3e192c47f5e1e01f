/*
 * Renders a print model to a string.
 */
using GarmeFen.Portal.Pages.Printing;

namespace GarmeFen.Portal.Printing
{
    public interface IPrintViewRenderer
    {
        string Render(PrintModel printModel);
    }
}
