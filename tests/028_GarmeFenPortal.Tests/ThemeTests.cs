/*
 * Builds themes and their Less style sheet with the static branding, content URL and resource type
 * singletons replaced by fixed mocks, and puts the originals back on Dispose. The PortalStatics
 * collection keeps these tests from running in parallel with other tests that swap the same
 * statics.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Helpers;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using Moq;
using Pelvazo.Web.Core;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class ThemeTests : System.IDisposable
    {
        /// <summary>
        /// The originals are captured by field initializers, which run before the constructor
        /// replaces them.
        /// </summary>
        private readonly IBrandingParameters _branding = StaticBrandingParameters.Instance;
        private readonly IContentUrlResolver _contentUrls = ContentUrlResolver.Instance;
        private readonly IResourceTypeInfoManager _typeInfos = ResourceTypeInfoManager.Instance;

        public ThemeTests()
        {
            StaticBrandingParameters.Instance = Mock.Of<IBrandingParameters>(b =>
                b.DefaultDarkBrandColor == "#102030" && b.DefaultLightHighlightColor == "#8899AA" && b.DefaultDarkHighlightColor == "#334455");
            // Every content path resolves to one URL, which the expected image component value
            // contains.
            ContentUrlResolver.Instance = Mock.Of<IContentUrlResolver>(r => r.Create(It.IsAny<ContentPath>()) == "/content/image.svg");
            // Any type name maps to Theme with its type info.
            ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m =>
                m.GetType(It.IsAny<string>()) == typeof(Theme) && m.GetTypeInfo(typeof(Theme)) == new ThemeTypeInfo());
        }

        public void Dispose()
        {
            StaticBrandingParameters.Instance = _branding;
            ContentUrlResolver.Instance = _contentUrls;
            ResourceTypeInfoManager.Instance = _typeInfos;
        }

        [Fact]
        public void BaseThemeBuildsLessVariablesWithReferencesAndAdjustmentsResolved()
        {
            // The base theme goes through ThemeManager, which resolves references, and then into
            // the style sheet builder, whose content is Less text.
            var less = (string)new ThemeComponentsStyleSheetBuilder(new ThemeManager(BaseThemeBuilder.BuildBaseTheme())).Build().Content;

            // branding root, a plain reference (ActiveText) and a reference darkened by 20 (white -> #CCCCCC)
            Assert.Contains("@Branding-DarkBrandColor:#102030;", less);
            Assert.Contains("@UI-NormalText-FontColor:#3B3B3B;", less);
            Assert.Contains("@CommonComponents-Base-BackgroundColor:#CCCCCC;", less);
            // an image component is quoted; a component the theme leaves unset becomes the empty string
            Assert.Contains("@Portal-PivotTable-Image-PelvazoCommentIcon:'/content/image.svg';", less);
            Assert.Contains("@BaseComponent-Accent1:~\"\";", less);
        }

        [Fact]
        public void DarkenAndLightenReferencesRoundTripThroughTheirTokens()
        {
            var theme = new Theme();
            theme[ThemeComponents.BaseComponent.ActiveText] = "#808080";
            // The reference is stored as a token holding the component's name, a D for darken and
            // the amount.
            theme[ThemeComponents.BaseComponent.InactiveText] =
                ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveText, 50, AdjustmentType.Darken);
            theme[ThemeComponents.BaseComponent.ReversedText] =
                ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveText, -50, AdjustmentType.Darken);
            var manager = new ThemeManager(theme);

            Assert.Equal("[BaseComponent.ActiveText+D50]", theme[ThemeComponents.BaseComponent.InactiveText]);
            // Darken 50 halves the channel value: #80 is 128, and half of it is 64, which is #40.
            Assert.Equal("#404040", manager[ThemeComponents.BaseComponent.InactiveText]);
            // Darken -50 lightens by half the distance to white: 128 plus half of 127 rounds down
            // to 191, which is #BF.
            Assert.Equal("#BFBFBF", manager[ThemeComponents.BaseComponent.ReversedText]);
        }
    }
}
