/*
 * Fluent builder for a print model: documents, fragments, page width and page height are added
 * through calls that each return the builder, so they chain, and Build ends the chain.
 */
using GarmeFen.Portal.Pages.Printing;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing
{
    public interface IPrintModelBuilder
    {
        IPrintModelBuilder AddDocument(IPrintableHtmlDocument document);
        IPrintModelBuilder AddFragment(IScriptedHtmlFragment fragment);
        IPrintModelBuilder PageWidth(Pixels width);
        IPrintModelBuilder PageHeight(Pixels height);
        PrintModel Build();
    }
}
