/*
 * Renders either a scripted fragment or a whole printable document into a page string for a given
 * page width.
 */
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing
{
    
    public interface IPrintPageFactory
    {
        string Create(IScriptedHtmlFragment fragment, Pixels pageWidth);
        
        string Create(IPrintableHtmlDocument document, Pixels pageWidth);
    }
}
