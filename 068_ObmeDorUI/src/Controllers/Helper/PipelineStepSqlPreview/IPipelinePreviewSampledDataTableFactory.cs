/*
 * Wraps raw preview data in a SampledDataTable, given the pipelines previewed from sample and the
 * desired column order.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Controllers.Helper.PipelineStepSqlPreview
{
    public interface IPipelinePreviewSampledDataTableFactory
    {
        SampledDataTable Create(IDataTable previewData, IReadOnlyList<IPipeline> previewedFromSample, IEnumerable<string> columnOrder);
    }
}
