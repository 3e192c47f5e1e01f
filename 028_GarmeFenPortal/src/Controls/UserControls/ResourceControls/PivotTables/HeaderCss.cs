/*
 * Holds a header's width, padding and border width, and derives the horizontal space that padding
 * and borders take up.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables
{
    /// <summary>
    /// Header css information
    /// </summary>
    public struct HeaderCss
    {
        public int Width;
        public int Padding;
        public int BorderWidth;

        public int TotalPadding => 2 * Padding + BorderWidth;
        /// <summary>
        /// An indent takes the place of one side's padding. With Padding 4, BorderWidth 2 and
        /// indent 10, the result is 2+10+4=16. With no indent, it is 2+0+8=10.
        /// </summary>
        public double TotalPaddingWithIndent(double indentPadding) => BorderWidth + indentPadding + (indentPadding > 0 ? 1 : 2) * Padding;
    }
}
