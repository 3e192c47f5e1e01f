/*
 * Builds parameter summary view models for a pipeline, given a read-only model.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Models
{
    public interface IPipelineParameterSummaryViewModelFactory
    {
        IEnumerable<ParameterSummaryViewModel> CreateViewModel(
            IPipeline pipeline, IReadOnlyModel model);
    }
}
