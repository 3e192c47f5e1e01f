/*
 * Builds analytics view models for pipeline columns, either for every column in the pipeline's
 * accumulated step schema or for one column by id. Both public entry points read the pipeline
 * schema and resolve the pipeline's parameters. They then share one private builder, which pairs
 * the column's analytics entry with a new parameter resolver and the injected link template
 * resolver.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.UI.Models.Step;

/// <summary>
/// The container keeps one instance of this factory and exposes it only through
/// IColumnAnalyticsViewModelFactory. Because that instance is shared, the factory holds no state
/// beyond the resolver it is given.
/// </summary>
[SingleInstance(As = new[] { typeof(IColumnAnalyticsViewModelFactory) })]
public class ColumnAnalyticsViewModelFactory : IColumnAnalyticsViewModelFactory
{
    private readonly ILinkTemplateResolver _linkTemplateResolver;

    public ColumnAnalyticsViewModelFactory(ILinkTemplateResolver linkTemplateResolver)
    {
        _linkTemplateResolver = linkTemplateResolver;
    }
    
    public IEnumerable<ColumnAnalyticsViewModel> CreateAllColumnAnalyticsViewModels(
        IPipeline pipeline,
        IPipelineParametersProvider pipelineParametersProvider)
    {
        // The column list comes from the accumulated schema, while each view model gets the
        // pipeline's own Schema, so these two schemas can differ.
        var accumulatedStepSchema = new AccumulatedSchemaGenerator(new SchemaAccumulator()).GenerateAccumulatedStepSchema(pipeline);
        var pipelineSchema =  pipeline.Schema;
        var parameters = pipelineParametersProvider.ParametersFor(pipeline);
        
        // Select is deferred, so no view model is built until the result is enumerated, and
        // enumerating it again builds new ones. The schema and parameters used are the ones
        // captured above.
        return accumulatedStepSchema.Columns.Select(c => CreateColumnAnalyticsViewModel(pipeline, c.Id, pipelineSchema, parameters));
    }

    public ColumnAnalyticsViewModel CreateColumnAnalyticsViewModel(IPipeline pipeline, Core.Relational.ColumnId columnId, IPipelineParametersProvider pipelineParametersProvider)
    {
        var pipelineSchema = pipeline.Schema;
        var parameters = pipelineParametersProvider.ParametersFor(pipeline);

        return CreateColumnAnalyticsViewModel(pipeline, columnId, pipelineSchema, parameters);
    }

    // Each view model gets its own ParameterResolver over the same parameter list.
    private ColumnAnalyticsViewModel CreateColumnAnalyticsViewModel(
        IPipeline pipeline,
        Core.Relational.ColumnId columnId,
        IPipelineTableSchema pipelineSchema,
        IReadOnlyList<IParameter> parameters) => new(
        pipeline.Analytics[columnId],
        pipelineSchema,
        columnId,
        new ParameterResolver(parameters),
        _linkTemplateResolver);
}
