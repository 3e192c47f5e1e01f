/*
 * Holds the result of printing a section's header and footer: the printed PDF, plus the measured
 * header and footer heights. The heights are exposed as pixels so that HeaderFooterPageInfo can
 * widen the content margins by them.
 */
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class PrintedSection : IMeasuredHeaderFooter
    {
        private SectionMeasurements _measurements;

        public PrintedSection(IPdfDocument uniformPdfDocument, SectionMeasurements measurements)
        {
            _measurements = measurements;
            Document = uniformPdfDocument;
        }

        public IPdfDocument Document
        {
            get;
            private set;
        }

        public Pixels HeaderHeight
        {
            get { return new Pixels(_measurements.HeaderHeight); }
        }

        public Pixels FooterHeight
        {
            get { return new Pixels(_measurements.FooterHeight); }
        }
    }
}
