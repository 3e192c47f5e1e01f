/*
 * Builds CubeDimension objects either from a pipeline or from one of four relationship kinds. Each
 * overload asks the dimension generator for the underlying Dimension of the dimension-side
 * pipeline. It then adds an id, name, caption, description, module names and a flag saying whether
 * anything in it is visible. Plain pipelines and default relationships get generated identifiers
 * and a caption from the pipeline, and non-default resolved relationships get them from the
 * relationship. Smart relationships supply these values ready-made.
 */
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.CubeModel;

namespace ObmeDor.CubeModelBuilders;

public class CubeDimensionGenerator(ICubeModelIdentifiersGenerator cubeModelIdentifiersGenerator, IPipelineModulesProvider pipelineModulesProvider, IDimensionGenerator dimensionGenerator, ILocalizedStringGenerator localizedStringGenerator) : ICubeDimensionGenerator
{
    public CubeDimension Generate(IReadOnlyModel model, IPipeline pipeline)
    {
        var dimension = dimensionGenerator.Generate(model, pipeline);
        var id = cubeModelIdentifiersGenerator.GenerateCubeDimensionId(pipeline);
        var name = cubeModelIdentifiersGenerator.GenerateCubeDimensionName(pipeline);
        // The caption is the display form of the derived pipeline name, passed through the
        // localized-string generator.
        var caption = localizedStringGenerator.Generate(pipeline.DerivedPipelineName.Display);
        var description = localizedStringGenerator.Generate(pipeline.Description);
        // Modules may return null, and the coalescing turns that into an empty array, so
        // CubeDimension always receives an array; for example, two module strings become two
        // ModuleName values.
        var modules = pipelineModulesProvider.Modules(pipeline.Id)?.Select(m => new ModuleName(m)).ToArray() ?? [];
        return new CubeDimension(dimension, id, name, caption, modules, description, HasAnyVisibleAttributesOrHierarchies(dimension));
    }

    public CubeDimension Generate(IReadOnlyModel model, IResolvedReportingRelationship cubeRelationship)
    {
        var pipeline = cubeRelationship.PrimaryKey;
        // A default relationship falls back to the pipeline overload, so its id, name and caption
        // come from the pipeline rather than from the relationship's own name.
        if (cubeRelationship.IsDefaultRelationship)
            return Generate(model, pipeline);
        var dimension = dimensionGenerator.Generate(model, pipeline);
        var id = cubeModelIdentifiersGenerator.GenerateCubeDimensionId(cubeRelationship);
        var name = cubeModelIdentifiersGenerator.GenerateCubeDimensionName(cubeRelationship);
        var caption = localizedStringGenerator.Generate(cubeRelationship.Name);
        var description = localizedStringGenerator.Generate(cubeRelationship.Description);
        var modules = pipelineModulesProvider.Modules(pipeline.Id)?.Select(m => new ModuleName(m)).ToArray() ?? [];
        return new CubeDimension(dimension, id, name, caption, modules, description, HasAnyVisibleAttributesOrHierarchies(dimension));
    }

    public CubeDimension Generate(IReadOnlyModel model, ResolvedReferenceRelationship relationship)
    {
        // The dimension comes from the primary-key pipeline of the inner DimensionRelationship,
        // not from the reference relationship's own ends.
        var pipeline = relationship.DimensionRelationship.PrimaryKey;
        if (relationship.IsDefaultRelationship)
            return Generate(model, pipeline);
        var dimension = dimensionGenerator.Generate(model, pipeline);
        var id = cubeModelIdentifiersGenerator.GenerateCubeDimensionId(relationship);
        var name = cubeModelIdentifiersGenerator.GenerateCubeDimensionName(relationship);
        var caption = localizedStringGenerator.Generate(relationship.Name);
        var description = localizedStringGenerator.Generate(relationship.Description);
        var modules = pipelineModulesProvider.Modules(pipeline.Id)?.Select(m => new ModuleName(m)).ToArray() ?? [];
        return new CubeDimension(dimension, id, name, caption, modules, description, HasAnyVisibleAttributesOrHierarchies(dimension));
    }

    public CubeDimension Generate(IReadOnlyModel model, SmartRegularRelationship relationship)
    {
        var dimension = dimensionGenerator.Generate(model, relationship.DimensionPipeline);
        // Smart relationships already hold the id, name, caption and description in the form
        // CubeDimension takes, so no generator is involved; only the dimension and modules are
        // computed.
        var id = relationship.CubeDimensionId;
        var name = relationship.CubeDimensionName;
        var caption = relationship.Caption;
        var description = relationship.Description;
        var modules = pipelineModulesProvider.Modules(relationship.DimensionPipeline.Id)?.Select(m => new ModuleName(m)).ToArray() ?? [];
        return new CubeDimension(dimension, id, name, caption, modules, description, HasAnyVisibleAttributesOrHierarchies(dimension));
    }

    public CubeDimension Generate(IReadOnlyModel model, SmartReferenceRelationship relationship)
    {
        // The dimension and module list both come from the referenced dimension pipeline.
        var dimension = dimensionGenerator.Generate(model, relationship.ReferencedDimensionPipeline);
        var id = relationship.CubeDimensionId;
        var name = relationship.CubeDimensionName;
        var caption = relationship.Caption;
        var description = relationship.Description;
        var modules = pipelineModulesProvider.Modules(relationship.ReferencedDimensionPipeline.Id)?.Select(m => new ModuleName(m)).ToArray() ?? [];
        return new CubeDimension(dimension, id, name, caption, modules, description, HasAnyVisibleAttributesOrHierarchies(dimension));
    }

    /// <summary>
    /// The dimension counts as visible if any attribute has a display type other than NotVisible or
    /// NotSorted, or if it has any hierarchy at all. For example, attributes that are all NotSorted
    /// with no hierarchies give false, while one hierarchy alone gives true.
    /// </summary>
    private static bool HasAnyVisibleAttributesOrHierarchies(Dimension dimension) => dimension.Attributes.Any(a => a.AttributeDisplayType is not AttributeDisplayType.NotVisible and not AttributeDisplayType.NotSorted)
                                                                                    ||
                                                                                    dimension.Hierarchies.Any();
}
