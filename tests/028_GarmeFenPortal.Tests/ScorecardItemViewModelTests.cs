/*
 * ScorecardItemViewModelFactory turns a KPI result node into a row whose colours come from the
 * theme's Gauge worst- and best-case colours. The constructor replaces
 * ResourceTypeInfoManager.Instance with one that resolves every type to Theme, and Dispose
 * restores the value captured by the field initializer. xUnit creates a new instance for each
 * test, so every test gets one capture and one restore.
 */
using GarmeFen.Core;
using System.Drawing;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Models.Scorecard;
using GarmeFen.Resources.Scorecards;
using GarmeFen.Resources.Themes;
using GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Kpis;
using Moq;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class ScorecardItemViewModelTests : System.IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the instance before
        /// the constructor replaces it.
        /// </summary>
        private readonly IResourceTypeInfoManager _typeInfos = ResourceTypeInfoManager.Instance;

        public ScorecardItemViewModelTests()
        {
            ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m =>
                m.GetType(It.IsAny<string>()) == typeof(Theme) && m.GetTypeInfo(typeof(Theme)) == new ThemeTypeInfo());
        }

        public void Dispose()
        {
            ResourceTypeInfoManager.Instance = _typeInfos;
        }

        // A scorecard KPI row: its status colour lies between the theme's worst- and best-case gauge colours, and a
        // rising trend is good (best-case colour) unless less is better.
        [Fact]
        public void KpiRowTakesStatusAndTrendColoursFromTheGaugeWorstAndBestCaseColours()
        {
            var theme = new Theme();
            theme[Gauge.WorstCaseColor] = "#C03020";
            theme[Gauge.BestCaseColor] = "#20A040";
            // The same manager serves as the factory's theme and as every node's theme, so all
            // colours come from this one theme.
            var themeManager = new ThemeManager(theme);
            var factory = new ScorecardItemViewModelFactory(
                themeManager,
                Mock.Of<IScorecardNodeThemeManagerFactory>(f => f.ForNode(It.IsAny<IScorecardResultNode>()) == themeManager),
                Mock.Of<IResourceLinkFactory>(),
                Mock.Of<IConsumerViewCompatibility>());

            // Builds one row from a fully set-up node; only LessIsBetter differs between the two
            // calls.
            ScorecardItemViewModel Row(bool lessIsBetter)
            {
                var node = new Mock<IScorecardResultNode>();
                node.Setup(n => n.IsValid).Returns(true);
                node.Setup(n => n.Name).Returns("Revenue");
                node.Setup(n => n.LinkNode).Returns(Mock.Of<IScorecardResultNode>());
                // Actual 0.8 against target 1.0 is below target.
                node.Setup(n => n.Actual).Returns(0.8);
                node.Setup(n => n.Target).Returns(1.0);
                // A positive trend of 0.25 counts as rising.
                node.Setup(n => n.Trend).Returns(0.25);
                node.Setup(n => n.LessIsBetter).Returns(lessIsBetter);
                node.Setup(n => n.History).Returns(Enumerable.Empty<double?>());
                node.Setup(n => n.Children).Returns(Enumerable.Empty<IScorecardResultNode>());
                // Actual below target: the node's own boundaries put it in the worst band.
                node.Setup(n => n.StatusColor(It.IsAny<Color>(), It.IsAny<Color>())).Returns((Color worst, Color best) => worst);
                return factory.Create(node.Object);
            }

            var moreIsBetter = Row(lessIsBetter: false);
            var lessIsBetter = Row(lessIsBetter: true);

            Assert.Equal("#C03020", moreIsBetter.StatusColor);
            // A rising trend gets the best-case colour when more is better and the worst-case
            // colour when less is better.
            Assert.Equal("#20A040", moreIsBetter.TrendColor);
            Assert.Equal("#C03020", lessIsBetter.TrendColor);
            // The raw trend is passed through unchanged.
            Assert.Equal(0.25, moreIsBetter.TrendValue);
        }
    }
}
