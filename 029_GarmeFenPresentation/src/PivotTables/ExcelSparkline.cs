/*
 * Converts an EPPlus data range and host cell into an OpenXml sparkline element.
 */
using DocumentFormat.OpenXml.Office.Excel;
using OfficeOpenXml;
using Sparkline = DocumentFormat.OpenXml.Office2010.Excel.Sparkline;

namespace GarmeFen.Presentation.PivotTables
{
    public class ExcelSparkline
    {
        public ExcelSparkline(ExcelCellAddress cellAddress)
        {
            CellAddress = cellAddress;
        }

        private ExcelCellAddress CellAddress { get; }
        public ExcelRange DataRange { get; set; }

        /// <summary>
        /// Assign DataRange before calling, or this throws a NullReferenceException; the range's
        /// full address becomes the formula, and the host cell's address becomes the reference
        /// sequence.
        /// </summary>
        public Sparkline ToSparklines() =>
            new Sparkline
            {
                Formula = new Formula(DataRange.FullAddress),
                ReferenceSequence = new ReferenceSequence(CellAddress.Address),
            };
    }
}
