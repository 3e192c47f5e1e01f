/*
 * Carries one chart cell's numeric value and display caption, both fixed at construction. It also
 * holds settable color, format strings, display unit and error message, which the cell factory
 * fills in.
 */
using GarmeFen.Resources.Themes;
using Pelvazo.Olap;

namespace GarmeFen.Presentation.Charts
{
    public class FormattedChartCell : IFormattedChartCell
    {
        public FormattedChartCell(double? value,
            string caption)
        {
            Value = value;
            Caption = caption;
        }

        public double? Value { get; }

        public string Caption { get; }

        public ComponentValueInfo CellSetColor { get; set; }

        public string FormatString { get; set; }

        public string CubeFormatString { get; set; }

        public DisplayUnitType DisplayUnit { get; set; }

        public string ErrorMessage { get; set; }
    }
}
