using GarmeFen.Core.Cultures;
using Pelvazo.Olap;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    // A chosen number format with display units scales the value before formatting; a format type
    // that takes no display units (percent) shows the value unscaled.
    public class FormattedNumberFactoryTests
    {
        [Fact]
        public void DisplayUnitsScaleOnlyFormatsThatTakeThem()
        {
            using (CurrentCultures.OverrideCultures(CultureSet.Invariant))
            {
                var thousands = FormattedNumberFactory.Create(1500000, new NumberFormat { FormatType = NumberFormatType.Number, DisplayUnits = DisplayUnitType.Thousands }, "Standard");
                var percent = FormattedNumberFactory.Create(0.5, new NumberFormat { FormatType = NumberFormatType.Percent, DisplayUnits = DisplayUnitType.Thousands }, "Standard");

                Assert.Equal("1,500.00", thousands.FormattedValue);
                Assert.Equal(1500000, thousands.RawNumericValue);
                Assert.Equal((0.5).ToString("P2", System.Globalization.CultureInfo.InvariantCulture), percent.FormattedValue);
            }
        }
    }
}
