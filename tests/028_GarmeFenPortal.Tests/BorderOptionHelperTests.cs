/*
 * Builds the pivot table's border options from a mocked theme whose table border style is "none"
 * and checks the width drop-down. The drop-down must be disabled, list widths 0px to 5px in order,
 * and check the theme's 0px.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Security;
using GarmeFen.Portal.ClientControls.Ribbon;
using GarmeFen.Portal.Controls.UserControls.RibbonHelpers;
using GarmeFen.Resources;
using GarmeFen.Resources.Themes;
using Moq;
using Xunit;
using PivotTheme = GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable;

namespace GarmeFen.Portal.Tests
{
    public class BorderOptionHelperTests
    {
        [Fact]
        public void TableBorderWithStyleNoneOffersDisabledWidthsFromZero()
        {
            var theme = new Mock<IThemeManager>();
            theme.Setup(t => t[PivotTheme.Formatting.TableBorderStyle]).Returns("none");
            theme.Setup(t => t[PivotTheme.Formatting.TableBorderWidth]).Returns("0px");
            theme.Setup(t => t[PivotTheme.Formatting.TableBorderColor]).Returns("#000000");
            var profile = new Mock<IOrganizationScopedProfile>();
            // The last three keys passed are the colour, style and width keys the theme mock
            // answers. The style dictionary is empty and the four middle arguments are null.
            var helper = new BorderOptionHelper(new Dictionary<StyleProperty, string>(), theme.Object,
                null, null, null, null, PivotTheme.Formatting.TableBorderColor, PivotTheme.Formatting.TableBorderStyle,
                PivotTheme.Formatting.TableBorderWidth, profile.Object);

            // Single throws unless the table items hold exactly one group, so a second group would
            // fail here first.
            var table = helper.BuildTableItems().Single();
            // The width item is found by its Name, which is the option type. The cast fails if
            // that item is not a DropDown.
            var width = (DropDown)table.Items.Single(i => i.Name == typeof(OptionItemTypes.Formatting.TableBorderWidth));

            Assert.False(width.Enabled);
            // The list starts at 0px, not 1px, so a theme width of 0px is one of the offered
            // values; the sequence is compared in order.
            Assert.Equal(new[] { "0px", "1px", "2px", "3px", "4px", "5px" }, width.Items.Select(i => i.Value));
            Assert.Equal("0px", width.Items.Single(i => i.Checked).Value);
        }
    }
}
