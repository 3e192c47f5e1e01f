/*
 * Processing context for previews, adding a preview size, a staging preview table id, and a sample
 * flag alongside MarkAsSample.
 */
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Results;

public interface IPreviewContext: IProcessingContextBase
{
    bool IsSample { get; }

    void MarkAsSample();

    SourcePreviewSize PreviewSize { get; }
    
    LoaderPreviewTableId StagingTable { get; }
}
