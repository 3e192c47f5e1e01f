/*
 * Asynchronously previews one pipeline step, identified by its id, and returns a sampled data
 * table.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Preview;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IStepPreviewer
    {
        /// <summary>
        /// Callers choose the columns, extra lookup settings, sample size and whether processed
        /// data may be used when available; the token cancels the work.
        /// </summary>
        Task<SampledDataTable> Preview(
            IPipeline pipeline,
            System.Guid stepId,
            IReadOnlyList<string> columns,
            IReadOnlyList<ILookupSettings> extraLookups,
            SourcePreviewSize previewSize,
            bool useProcessedDataIfAvailable,
            CancellationToken cancellationToken);
    }
}
