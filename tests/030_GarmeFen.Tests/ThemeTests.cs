/*
 * Builds themes by indexer assignment and reads them back through ThemeManager's indexer, or
 * through ResolveReferences, which replaces bracketed keys inside a longer string. The constructor
 * calls Install because creating a Theme needs the registered type info. A separate test covers an
 * alpha adjustment on an rgba colour string.
 */
using GarmeFen.Resources.Themes;
using GarmeFen.Resources.Themes.ThemeComponents;
using GarmeFen.Resources.Themes.ThemeComponents.CommonComponents;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    // Themes as the portal's ThemeManager resolves them: a component refers to another by its key
    // in brackets, and a theme stacked later overrides the one below it.
    public class ThemeTests
    {
        public ThemeTests() => ResourceTypeInfoManagerTests.Install();

        [Fact]
        public void A_reference_resolves_through_the_stacked_themes_and_the_upper_theme_wins()
        {
            var baseTheme = new Theme();
            baseTheme[Branding.DarkBrandColor] = "#112233";
            baseTheme[Base.BorderColor] = "[Branding.DarkBrandColor]";
            var organizationTheme = new Theme();
            organizationTheme[Branding.DarkBrandColor] = "#445566";

            Assert.Equal("#112233", new ThemeManager(baseTheme)[Base.BorderColor]);
            // The border colour is defined only in the base theme, as a reference to the dark
            // brand colour. With the organization theme stacked above, the reference resolves to
            // #445566 instead of #112233.
            Assert.Equal("#445566", new ThemeManager(baseTheme, organizationTheme)[Base.BorderColor]);
            Assert.Equal("1px solid #445566", new ThemeManager(baseTheme, organizationTheme).ResolveReferences("1px solid [CommonComponents.Base.BorderColor]"));
        }

        [Fact]
        public void Components_referring_to_each_other_stop_instead_of_looping()
        {
            var theme = new Theme();
            theme[Base.BorderColor] = "[CommonComponents.Base.BackgroundColor]";
            theme[Base.BackgroundColor] = "[CommonComponents.Base.BorderColor]";

            // The two components refer to each other, so resolution stops and returns the
            // unresolved reference text instead of recursing without end.
            Assert.Equal("[CommonComponents.Base.BorderColor]", new ThemeManager(theme)[Base.BorderColor]);
        }

        [Fact]
        public void A_transparent_rgba_colour_written_with_a_whole_alpha_is_adjusted()
        {
            // An alpha adjustment of 50 on an rgba colour whose alpha is 0 gives an alpha of 0.5.
            Assert.Equal("rgba(10, 20, 30, 0.5)", new Adjustment(50, AdjustmentType.Alpha).AdjustComponent("rgba(10, 20, 30, 0)", ComponentType.Color));
        }
    }
}
