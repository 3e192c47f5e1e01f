/*
 * Throws ExportCellLimitExceededException when an export would hold more cells than the configured
 * file export limit. Both public overloads check only when the LimitExportCells switch is on and
 * the instance is in the cloud; otherwise they do nothing. A snapshot supplies its stored full
 * size, while a resource evaluates its query dimensions to get one.
 */
namespace GarmeFen.Portal.Helpers.ExportCellLimits
{
    using Autofac.AttributeExtensions;
    using GarmeFen.Core;
    using GarmeFen.Core.Settings.New;
    using GarmeFen.Resources.CellSets;
    using Pelvazo.Helpers;

    [SingleInstance(As = new[] { typeof(IExportFileCellLimiter) })]
    public class ExportFileCellLimiter : IExportFileCellLimiter
    {
        private readonly FileExportCellLimit fileExportCellLimit;
        private readonly IIsInCloudSetting isInCloud;

        public ExportFileCellLimiter(FileExportCellLimit fileExportCellLimit, IIsInCloudSetting isInCloud)
        {
            this.fileExportCellLimit = fileExportCellLimit;
            this.isInCloud = isInCloud;
        }

        public void EnsureBelowCellLimit(ICellSetSnapshot snapshot)
        {
            if (ShouldEnforceLimit)
            {
                EnsureBelowCellLimit(snapshot.ResourceName, snapshot.FullCellSetSize);
            }
        }

        public void EnsureBelowCellLimit(CellSetResource resource)
        {
            if (ShouldEnforceLimit)
            {
                EnsureBelowCellLimit(resource.Name.Value, resource.CreateEvaluator().EvaluateQueryDimensions());
            }
        }

        private bool ShouldEnforceLimit => CoreSwitch.LimitExportCells.Enabled && this.isInCloud.Value;

        private void EnsureBelowCellLimit(string resourceName, Size size)
        {
            // Strictly greater than, so a size exactly at the limit passes. Example: width 20,
            // height 600 and limit 10,000 give 12,000 cells, which throws with rows 600 and
            // columns 20.
            if (size.Width * size.Height > this.fileExportCellLimit.Value)
            {
                throw new ExportCellLimitExceededException(resourceName, size.Height, size.Width, this.fileExportCellLimit.Value);
            }
        }
    }
}
