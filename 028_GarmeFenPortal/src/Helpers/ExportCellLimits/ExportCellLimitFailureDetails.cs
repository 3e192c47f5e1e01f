/*
 * Describes an exceeded export cell limit for callers and TypeScript clients, carrying the counts
 * alongside a message built once in the constructor.
 */
namespace GarmeFen.Portal.Helpers.ExportCellLimits
{
    using System;
    using Pelvazo.Text;
    using Pelvazo.Attributes;
    using GarmeFen.Core;
    using Pelvazo.Web.Core;

    [UsedInTypeScript]
    public class ExportCellLimitFailureDetails : IFailureDetails
    {
        public ExportCellLimitFailureDetails(string resourceName, int rows, int columns, int exportLimit)
        {
            ResourceName = resourceName;
            Rows = rows;
            Columns = columns;
            ExportLimit = exportLimit;

            // The cell count is computed here as rows times columns, so 1,000 rows by 50 columns
            // gives 50,000, and the resolution hint follows on a new line.
            Message = ExportCellLimitText.LogMessage_ResultExceedsLimit.FormatWith(resourceName, rows * columns, rows, columns, exportLimit) + Environment.NewLine + ExportCellLimitText.Message_HowToResolveCellLimit;
        }

        public DownloadFailureKind Kind => DownloadFailureKind.ExportCellLimitExceeded;
        public string ResourceName { get; }
        public int Rows { get; }
        public int Columns { get; }
        public int ExportLimit { get; }
        public string Message { get; }
    }
}
