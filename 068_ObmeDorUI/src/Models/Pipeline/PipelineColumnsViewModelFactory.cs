/*
 * Builds one column view model per column in a pipeline's output schema, each sharing the single
 * system-column judge.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Models.Step;

namespace ObmeDor.UI.Models.Pipeline;

[SingleInstance]
public class PipelineColumnsViewModelFactory
{
    private IIsSystemColumnJudge _isSystemColumnJudge;

    public PipelineColumnsViewModelFactory(IIsSystemColumnJudge isSystemColumnJudge)
    {
        _isSystemColumnJudge = isSystemColumnJudge;
    }

    public IEnumerable<PipelineColumnViewModel> GetOutputColumnViewModels(IPipeline pipeline)
    {
        // The projection is materialised with ToList before Ordered is applied, so every view
        // model is built once up front.
        return pipeline.Schema.Columns.Select(col => new PipelineColumnViewModel(col, pipeline, _isSystemColumnJudge)).ToList().Ordered();
    }
}
