/*
 * Builds the PipelineCubeObjectCollection for one pipeline by asking four injected providers for
 * its measure, dimension, hierarchy and attribute identifiers, and adds the measure group from the
 * identifier generator. Each provider result is copied into a list, so later name matching can
 * scan the collection repeatedly without calling the providers again.
 */
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using Pelvazo.Collections;

namespace ObmeDor.UI.Controllers.Helper.CubeObjects;

public class PipelineCubeObjects : IPipelineCubeObjects
{
    readonly ICubeModelIdentifiersGenerator _cubeIdentifiersGenerator;
    readonly IPipelineMeasureNamesProvider _measuresProvider;
    readonly IPipelineDimensionNameProvider _dimensionsProvider;
    readonly IPipelineAttributeIdentifiersProvider _attributesProvider;
    readonly IPipelineHierarchyIdentifiersProvider _hierarchiesProvider;

    public PipelineCubeObjects(
        ICubeModelIdentifiersGenerator cubeIdentifiersGenerator, 
        IPipelineMeasureNamesProvider measuresProvider, 
        IPipelineDimensionNameProvider dimensionsProvider, 
        IPipelineAttributeIdentifiersProvider attributesProvider, 
        IPipelineHierarchyIdentifiersProvider hierarchiesProvider)
    {
        _cubeIdentifiersGenerator = cubeIdentifiersGenerator;
        _measuresProvider         = measuresProvider;
        _dimensionsProvider       = dimensionsProvider;
        _attributesProvider       = attributesProvider;
        _hierarchiesProvider      = hierarchiesProvider;
    }

    public PipelineCubeObjectCollection CubeObjectsCreatedByPipeline(IPipeline pipeline) =>
        new(MeasureGroup(pipeline),
            _measuresProvider.GetMeasureIdentifiers(pipeline).ToList(),
            _dimensionsProvider.GetDimensionIdentifiers(pipeline).ToList(),
            _hierarchiesProvider.GetHierarchyIdentifiers(pipeline).ToList(),
            _attributesProvider.GetAttributeIdentifiers(pipeline).ToList());

    /// <summary>
    /// Empty when the pipeline's analytics settings disable the measure group; otherwise both its
    /// name and its id are generated from the pipeline, and the identifier converts to a present
    /// Maybe.
    /// </summary>
    Maybe<PipelineCubeObjectIdentifier> MeasureGroup(IPipeline pipeline) =>
        !pipeline.Analytics.MeasureGroupEnabled ? Maybe.None<PipelineCubeObjectIdentifier>() :
            new PipelineCubeObjectIdentifier(_cubeIdentifiersGenerator.GenerateMeasureGroupName(pipeline), _cubeIdentifiersGenerator.GenerateMeasureGroupId(pipeline));
}
