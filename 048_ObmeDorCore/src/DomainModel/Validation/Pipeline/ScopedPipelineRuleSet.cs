/*
 * Assembles the validation rules for one pipeline, choosing between the warehouse-only rule set
 * and the combined cube-and-warehouse rule set according to the model judge. Both branches receive
 * a copy of the validation context carrying the pipeline, a data-info provider and a parameter
 * resolver built from that pipeline's parameters. The cube branch also builds attribute and
 * hierarchy name providers and an attribute dependency cycle provider, all bound to the same
 * pipeline and its schema.
 */
using ObmeDor.Core.DomainModel.Validation.Analytics;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Validation.Relationship.TabularRelationships;
using ObmeDor.Core.DomainModel.Pipelines;
namespace ObmeDor.Core.DomainModel.Validation.Pipeline;
#nullable enable

public class ScopedPipelineRuleSet
{
    private readonly IWarehouseOnlyModelJudge _warehouseOnlyModelJudge;
    private readonly IPipelineAttributeIdentifiersProvider _pipelineAttributeIdentifiersProvider;
    private readonly IPipelineHierarchyIdentifiersProvider _pipelineHierarchyIdentifiersProvider;
    private readonly ITabularModelJudge _isTabularJudge;
    private readonly WarehousePipelineRuleSet _warehousePipelineRuleSet;
    private readonly CubeAndWarehousePipelineRuleSet _cubeAndWarehousePipelineRuleSet;
    private readonly IPipelineParametersProvider _pipelineParametersProvider;

    public ScopedPipelineRuleSet
    (
        IWarehouseOnlyModelJudge warehouseOnlyModelJudge
      , IPipelineAttributeIdentifiersProvider pipelineAttributeIdentifiersProvider
      , IPipelineHierarchyIdentifiersProvider pipelineHierarchyIdentifiersProvider
      , ITabularModelJudge isTabularJudge
      , WarehousePipelineRuleSet warehousePipelineRuleSet
      , CubeAndWarehousePipelineRuleSet cubeAndWarehousePipelineRuleSet
      , IPipelineParametersProvider pipelineParametersProvider
    )
    {
        _warehouseOnlyModelJudge = warehouseOnlyModelJudge;
        _pipelineAttributeIdentifiersProvider = pipelineAttributeIdentifiersProvider;
        _pipelineHierarchyIdentifiersProvider = pipelineHierarchyIdentifiersProvider;
        _isTabularJudge = isTabularJudge;
        _warehousePipelineRuleSet = warehousePipelineRuleSet;
        _cubeAndWarehousePipelineRuleSet = cubeAndWarehousePipelineRuleSet;
        _pipelineParametersProvider = pipelineParametersProvider;
    }

    public IEnumerable<IValidationRule> GetRules
    (
        ValidationContext validationContext
      , IPipeline pipeline
      , CubeRelationshipSet? cubeRelationships
      , ITabularRelationshipGraphProvider tabularRelationshipGraphProvider
    )
    {
        // The with expression produces a modified copy, so the caller's context keeps its own
        // Pipeline value while every rule built here sees this pipeline.
        validationContext = validationContext with { Pipeline = pipeline };

        // Created once per call and handed to whichever rule set runs, so both branches start from
        // one provider for this pipeline.
        var cachedDataInfoProvider = new CachedDataInfoProvider(pipeline);
        var schema = pipeline.Schema;

        // Warehouse-only models never construct the attribute, hierarchy or cycle providers; they
        // receive only the context, schema, relationship graph, data info, resolver and cube
        // relationships, plus false as the last argument.
        if (_warehouseOnlyModelJudge.IsWarehouseOnly())
        {
            var parameterResolver = new ParameterResolver(_pipelineParametersProvider.ParametersFor(pipeline));

            return _warehousePipelineRuleSet.GetRules
            (
                validationContext
              , pipeline
              , schema
              , tabularRelationshipGraphProvider
              , cachedDataInfoProvider
              , parameterResolver
              , cubeRelationships
              , false
            );
        }

        var attributeNameProvider = new PipelineAttributeNamesProvider(_pipelineAttributeIdentifiersProvider, pipeline);
        var hierarchyNameProvider = new PipelineHierarchyNamesProvider(_pipelineHierarchyIdentifiersProvider, pipeline);
        var attributeDependencyCycleProvider = new AttributeDependencyCycleProvider(pipeline, schema, _isTabularJudge);
        var scopedParameterResolver = new ParameterResolver(_pipelineParametersProvider.ParametersFor(pipeline));

        // cubeRelationships may be null here; the null-forgiving operator only silences the
        // compiler, so the cube rule set receives whatever the caller passed.
        return _cubeAndWarehousePipelineRuleSet.GetRules
        (
            validationContext
          , pipeline
          , schema
          , tabularRelationshipGraphProvider
          , cachedDataInfoProvider
          , attributeNameProvider
          , hierarchyNameProvider
          , attributeDependencyCycleProvider
          , scopedParameterResolver
          , cubeRelationships!
        );
    }
}
