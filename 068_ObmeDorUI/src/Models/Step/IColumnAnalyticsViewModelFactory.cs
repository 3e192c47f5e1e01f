/*
 * Creates column analytics view models for a pipeline, either all at once or for one column id,
 * each time with a pipeline parameters provider.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.Step
{
    public interface IColumnAnalyticsViewModelFactory
    {
        IEnumerable<ColumnAnalyticsViewModel> CreateAllColumnAnalyticsViewModels(IPipeline pipeline, IPipelineParametersProvider pipelineParametersProvider);
        
        ColumnAnalyticsViewModel CreateColumnAnalyticsViewModel(IPipeline pipeline, ColumnId columnId, IPipelineParametersProvider pipelineParametersProvider);
    }
}
