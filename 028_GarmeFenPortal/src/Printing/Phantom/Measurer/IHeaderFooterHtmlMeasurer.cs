/*
 * Measures header and footer HTML into section measurements.
 */
using GarmeFen.Portal.Printing.Resources.ReportPacks;

namespace GarmeFen.Portal.Printing.Phantom.Measurer
{
    public interface IHeaderFooterHtmlMeasurer
    {
        SectionMeasurements MeasureHeaderFooter(string html);
    }
}
