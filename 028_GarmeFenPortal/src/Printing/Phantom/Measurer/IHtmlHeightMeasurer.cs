/*
 * Measures the height of an HTML string in pixels.
 */
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Phantom.Measurer
{
    public interface IHtmlHeightMeasurer 
    {
         Pixels MeasureHeight(string html);
    }
}
