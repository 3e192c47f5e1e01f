/*
 * Checks ExportFileCellLimiter in the cloud with the export cell limit switch forced on and the
 * limit read from settings as 100. The constructor sets the feature switch override and Dispose
 * clears it, so each test runs with the switch on.
 */
using System;
using GarmeFen.Core;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers.ExportCellLimits;
using GarmeFen.Resources.CellSets;
using Moq;
using Pelvazo.FeatureSwitching;
using Pelvazo.Helpers;
using Pelvazo.Web.Core;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class ExportCellLimitTests : IDisposable
    {
        public ExportCellLimitTests() =>
            FeatureSwitchOverrides.SetOverrideProvider(Mock.Of<IFeatureSwitchOverrideProvider>(p => p.GetOverride(CoreSwitch.LimitExportCells.Key) == true));

        public void Dispose() => FeatureSwitchOverrides.SetOverrideProvider(null);

        [Fact]
        public void ACloudExportOverTheCellLimitFailsWithItsCountsWhileOneAtTheLimitPasses()
        {
            var limit = new FileExportCellLimit(Mock.Of<ISystemSettingsStore>(s => s.GetSetting(It.IsAny<ISetting>()) == "100"));
            var limiter = new ExportFileCellLimiter(limit, Mock.Of<IIsInCloudSetting>(c => c.Value));

            // 10 by 10 gives 100 cells, equal to the limit, so no exception is thrown.
            limiter.EnsureBelowCellLimit(Mock.Of<ICellSetSnapshot>(s => s.ResourceName == "Sales" && s.FullCellSetSize == new Size(10, 10)));
            var error = Assert.Throws<ExportCellLimitExceededException>(() =>
                limiter.EnsureBelowCellLimit(Mock.Of<ICellSetSnapshot>(s => s.ResourceName == "Sales" && s.FullCellSetSize == new Size(20, 10))));

            Assert.Equal(DownloadFailureKind.ExportCellLimitExceeded, error.FailureDetails.Kind);
            // 20 by 10 gives 200 cells; the message reports 10 rows by 20 columns, so the Size's
            // first value counts as columns and its second as rows.
            Assert.StartsWith("The result of 'Sales' has 200 cells (10 rows by 20 columns), more than the export limit of 100 cells.", error.FailureDetails.Message);
        }
    }
}
