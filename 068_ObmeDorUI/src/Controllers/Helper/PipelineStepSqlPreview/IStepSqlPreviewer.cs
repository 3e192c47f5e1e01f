/*
 * Previews a step by id using a tokenized SQL statement, asynchronously returning sampled data.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Relational.Query;

namespace ObmeDor.UI.Controllers.Helper.PipelineStepSqlPreview
{
    public interface IStepSqlPreviewer
    {
        /// <summary>
        /// The result tuple pairs the sampled table with a TimeSpan; only the TimeSpan element is
        /// named, as span.
        /// </summary>
        Task<(SampledDataTable, TimeSpan span)> Preview(
            IPipeline pipeline,
            Guid stepId,
            ITokenizedSqlStatement sqlExpression,
            SourcePreviewSize sourcePreviewSize,
            bool useProcessedDataIfAvailable,
            CancellationToken cancellationToken);
    }
}
