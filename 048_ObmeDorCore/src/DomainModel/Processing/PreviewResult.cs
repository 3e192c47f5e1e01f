using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Processing
{
    /// <summary>
    /// Where a finished preview can be read: the table (or view) the preview created last, and
    /// whether it holds only a sample of the rows. Taken from the preview context when the preview
    /// job completes.
    /// </summary>
    public class PreviewResult
    {
        public PreviewResult(IPreviewContext previewContext)
        {
            TableId = previewContext.LastCreatedTableId;
            IsSample = previewContext.IsSample;
        }

        public ITableId TableId { get; }

        public bool IsSample { get; }
    }
}
