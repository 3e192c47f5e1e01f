/*
 * Mutable header and footer heights as whole numbers, which PrintedSection exposes as pixels.
 */
namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class SectionMeasurements
    {
        public int HeaderHeight
        {
            get;
            set;
        }

        public int FooterHeight
        {
            get;
            set;
        }
    }
}
