/*
 * Yields SQL token replacers for a pipeline, given the input and output table ids of a step
 * preview.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SqlGraph;

namespace ObmeDor.UI.Controllers.Helper.PipelineStepSqlPreview
{
    public interface IStepSqlPreviewTokenReplacerFactory
    {
        IEnumerable<ISqlTokenReplacer> Create(IPipeline pipeline, ITableId inTableId, ITableId outTableId);
    }
}
