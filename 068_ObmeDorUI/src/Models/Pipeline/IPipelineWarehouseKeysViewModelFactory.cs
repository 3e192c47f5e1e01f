/*
 * Creates column reference view models for the warehouse keys of a pipeline.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models.Step;

namespace ObmeDor.UI.Models.Pipeline
{
    public interface IPipelineWarehouseKeysViewModelFactory
    {
        IEnumerable<ColumnReferenceViewModel> CreateViewModel(IPipeline pipeline);
    }
}
