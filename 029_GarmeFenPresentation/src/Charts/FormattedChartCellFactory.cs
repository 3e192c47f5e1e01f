/*
 * Builds a formatted chart cell from an addressed cell by copying its content's value, caption,
 * format details and error. The color comes from the supplied provider.
 */
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.Charts
{
    public class FormattedChartCellFactory : IFormattedChartCellFactory
    {
        public IFormattedChartCell Create(ICellSetColorProvider cellSetColorProvider, IAddressedCell cell)
        {
            var format = cell.Content;

            // Only real numbers yield a numeric value. Any other content gets null but keeps its
            // formatted text as the caption.
            return
                new FormattedChartCell(
                    format.IsRealNumber ? format.NumericValue : (double?)null,
                    format.FormattedValue)
                {
                    CellSetColor = cellSetColorProvider.GetColor(cell),
                    FormatString = format.FormatString,
                    DisplayUnit = format.Format.DisplayUnits,
                    CubeFormatString = format.CubeFormatString,
                    ErrorMessage = cell.ErrorMessage
                };
        }
    }
}
