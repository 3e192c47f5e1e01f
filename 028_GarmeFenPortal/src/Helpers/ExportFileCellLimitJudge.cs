/*
 * Rejects an export whose cell count, width times height, is above the configured limit by
 * throwing ExportCellLimitExceededException with both numbers.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using Pelvazo.Helpers;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(IExportFileCellLimitJudge) })]
    public class ExportFileCellLimitJudge : IExportFileCellLimitJudge
    {
        private readonly FileExportCellLimit fileExportCellLimit;

        public ExportFileCellLimitJudge(FileExportCellLimit fileExportCellLimit)
        {
            this.fileExportCellLimit = fileExportCellLimit;
        }

        public void EnsureBelowCellLimit(Size size) {
            // A count equal to the limit passes: 100 x 50 = 5000 is allowed under a 5000 limit,
            // while 5001 throws.
            var cellCount = size.Width * size.Height;
            if (cellCount > fileExportCellLimit.Value)
                throw new ExportCellLimitExceededException(cellCount, fileExportCellLimit.Value);
        }
    }
}
