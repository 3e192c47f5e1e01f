/*
 * Checks that a dashboard whose only cell holds a DashboardCellInfo built with no arguments yields
 * no localizable strings. Every sub-provider passed in is a Moq object with no setups.
 */
using System;
using System.Linq;
using GarmeFen.Core.Localization.ResourceLocalization;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.RichTextObjects;
using GarmeFen.Resources.Slicers;
using Moq;
using Pelvazo.Query;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    // The strings of a dashboard gathered for localization.
    public class DashboardLocalizationProviderTests
    {
        public DashboardLocalizationProviderTests() => ResourceTypeInfoManagerTests.Install();

        [Fact]
        public void A_dashboard_with_an_empty_cell_gives_its_strings()
        {
            var dashboard = new Dashboard();
            dashboard.CellInformation[Guid.NewGuid()] = new DashboardCellInfo();
            var provider = new DashboardLocalizationProvider(Mock.Of<IResourceLocalizationProvider<Resource>>(),
                Mock.Of<IQueryPartContainerLocalizationProvider>(), Mock.Of<IRichTextObjectContentLocalizationProvider>(),
                Mock.Of<IResourceLocalizationProvider<Slicer>>());

            // ToList enumerates the whole result, so an exception raised while walking the empty
            // cell would fail the test here.
            Assert.Empty(provider.LocalizableStrings(dashboard).ToList());
        }
    }
}
