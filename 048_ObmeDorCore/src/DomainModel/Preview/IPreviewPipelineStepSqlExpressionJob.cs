/*
 * Declares a preview job that wraps a step SQL expression preview job.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPreviewPipelineStepSqlExpressionJob : IPreviewJob
    {
        IPreviewStepSqlExpressionJob PreviewSqlExpressionJob { get; }
    }
}
