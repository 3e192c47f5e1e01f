/*
 * Checks how a pivot header's summary CSS class is chosen: an overall summary gets its class even
 * when not expandable, a subtotal gets its class when collapsible, and an expandable subtotal gets
 * an empty string.
 */
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using Pelvazo.XpressionGrid;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class PivotTableCssHelperTests
    {
        [Fact]
        public void OverallSummariesAreAlwaysStyledSubtotalsOnlyWhenTheirChildrenShow()
        {
            Assert.Equal(PivotTableCssHelper.HeaderOverallSummary, PivotTableCssHelper.HeaderSummaryClass(SummaryType.OverallSummary, ExpandableState.NoExpand));
            Assert.Equal(PivotTableCssHelper.HeaderSubtotal, PivotTableCssHelper.HeaderSummaryClass(SummaryType.Subtotal, ExpandableState.Collapsible));
            Assert.Equal(string.Empty, PivotTableCssHelper.HeaderSummaryClass(SummaryType.Subtotal, ExpandableState.Expandable));
        }
    }
}
