using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Processing
{
    /// <summary>
    /// What a finished preview job leaves behind: the staging table the preview was written to and
    /// whether only a sample of the source rows went into it. Taken from the preview context when the
    /// job completes.
    /// </summary>
    public class PreviewResult
    {
        public PreviewResult(IPreviewContext previewContext)
        {
            TableId = previewContext.StagingTable;
            IsSample = previewContext.IsSample;
        }

        public ITableId TableId { get; }

        public bool IsSample { get; }
    }
}
