/*
 * Exception raised when an export would exceed the cell limit. It keeps the resource name, the row
 * and column counts and the limit, builds a fresh ExportCellLimitFailureDetails from them each
 * time FailureDetails is read, and is marked non-retryable for the background task queue.
 */
namespace GarmeFen.Portal.Helpers.ExportCellLimits
{
    using Pelvazo.Text;
    using GarmeFen.Core;
    using GarmeFen.Core.BackgroundTasks.Queue;
    using Pelvazo.Web.Core;

    public class ExportCellLimitExceededException : ExceptionWithFailureDetails, INonRetryableException
    {
        private readonly string resourceName;
        private readonly int rows;
        private readonly int columns;
        private readonly int exportLimit;

        public ExportCellLimitExceededException(string resourceName, int rows, int columns, int exportLimit)
        {
            this.resourceName = resourceName;
            this.rows = rows;
            this.columns = columns;
            this.exportLimit = exportLimit;
        }

        public override IFailureDetails FailureDetails => new ExportCellLimitFailureDetails(this.resourceName, this.rows, this.columns, this.exportLimit);
    }
}
