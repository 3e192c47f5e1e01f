/*
 * Mutable holder for measured scorecard layout in pixels: the width of each column by name, header
 * and body row heights, and total border width and height.
 */
namespace GarmeFen.Portal.Printing.Resources.Scorecards
{
    using System.Collections.Generic;

    public class ScorecardMeasurement
    {
        public Dictionary<string, int> ColumnWidths;
        public float HeaderRowHeight;
        public float RowHeight;
        public float TotalBorderWidth;
        public float TotalBorderHeight;
    }
}
