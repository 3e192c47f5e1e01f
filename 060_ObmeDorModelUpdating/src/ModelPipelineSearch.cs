/*
 * Finds the model's pipelines that were created from a given table of a given data source. The
 * matching rule is left to the injected judge.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.ModelUpdating;

public class ModelPipelineSearch : IModelPipelineSearch
{
    private readonly IReadOnlyModel _model;
    private readonly IPipelineCreatedFromTableJudge _pipelineCreatedFromTableJudge;

    public ModelPipelineSearch(IReadOnlyModel model, IPipelineCreatedFromTableJudge pipelineCreatedFromTableJudge)
    {
        _model = model;
        _pipelineCreatedFromTableJudge = pipelineCreatedFromTableJudge;
    }

    /// <summary>
    /// The result is lazy, so each enumeration walks AllPipelines again. A caller that uses Any
    /// stops at the first match, and an empty result means no pipeline matched.
    /// </summary>
    public IEnumerable<IPipeline> FindExistingPipelines(IConfiguredDataSource dataSource, VirtualTableId tableId) =>
        _model.AllPipelines.Where(p => _pipelineCreatedFromTableJudge.IsCreatedFrom(p, tableId, dataSource));
}
