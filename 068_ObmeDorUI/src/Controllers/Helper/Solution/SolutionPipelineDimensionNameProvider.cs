/*
 * Works out the cube dimension names and ids that a pipeline yields within the solution's model. A
 * pipeline yields nothing unless dimensions are enabled on it and a cube exists. Otherwise it
 * yields its own dimension, plus one dimension for each cube relationship, taken from any
 * measure-group pipeline, whose primary key side resolves to this pipeline. Names are generated by
 * the model identifier generator and then sanitized by the cube identifier generator. Duplicate
 * names are dropped, and the first one is kept.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution;

public class SolutionPipelineDimensionNameProvider : IPipelineDimensionNameProvider
{
    private readonly ICubeIdentifiersGenerator cubeIdentifiersGenerator;
    private readonly ICubeModelIdentifiersGenerator cubeModelIdentifiersGenerator;
    private readonly ISolutionModelResources solutionModelResources;
    private readonly ICubeRelationshipHydrater cubeRelationshipHydrater;
    private readonly IPipelineReferenceFactory pipelineReferenceFactory;
    private readonly Lazy<bool> _hasCube;

    public SolutionPipelineDimensionNameProvider(
        ICubeIdentifiersGenerator cubeIdentifiersGenerator,
        ICubeModelIdentifiersGenerator cubeModelIdentifiersGenerator,
        ISolutionModelResources solutionModelResources,
        ICubeRelationshipHydrater cubeRelationshipHydrater,
        IPipelineReferenceFactory pipelineReferenceFactory,
        IWarehouseOnlyModelJudge warehouseOnlyModelJudge,
        IModelServerProvider modelServerProvider)
    {
        this.cubeIdentifiersGenerator = cubeIdentifiersGenerator;
        this.cubeModelIdentifiersGenerator = cubeModelIdentifiersGenerator;
        this.solutionModelResources = solutionModelResources;
        this.cubeRelationshipHydrater = cubeRelationshipHydrater;
        this.pipelineReferenceFactory = pipelineReferenceFactory;

        // Whether a cube exists is computed on first use and then reused for every pipeline asked
        // about through this instance.
        _hasCube = new Lazy<bool>(() => HasCube(warehouseOnlyModelJudge, modelServerProvider));
    }

    public IEnumerable<string> DimensionNames(IPipeline pipeline)
    {
        return GetDimensionIdentifiers(pipeline).Select(d => d.Name);
    }

    public IEnumerable<PipelineCubeObjectIdentifier> GetDimensionIdentifiers(IPipeline pipeline)
    {
        // Both early exits return an empty array rather than null, so callers can always enumerate
        // the result.
        if (!pipeline.Analytics.DimensionEnabled)
            return System.Array.Empty<PipelineCubeObjectIdentifier>();
        // This check is only reached when dimensions are enabled, so the lazy cube check first
        // runs for the first such pipeline.
        if (!_hasCube.Value)
            return System.Array.Empty<PipelineCubeObjectIdentifier>();

        IEnumerable<PipelineCubeObjectIdentifier> cubeDimensionNames = GetCubeDimensionNames(pipeline);
        IEnumerable<PipelineCubeObjectIdentifier> relationshipCubeDimensionNames =
            GetRelationshipCubeDimensionNames(pipeline);

        // The pipeline's own dimension comes first, so when a relationship dimension sanitizes to
        // the same name, the pipeline's id is kept. ToArray fixes the result, so enumerating it
        // again does not rerun the relationship lookup.
        return cubeDimensionNames
            .Concat(relationshipCubeDimensionNames)
            .DistinctBy(d => d.Name)
            .ToArray();
    }

    private IEnumerable<PipelineCubeObjectIdentifier> GetCubeDimensionNames(IPipeline pipeline)
    {
        // Always exactly one identifier, whose id is the pipeline's own id.
        return new PipelineCubeObjectIdentifier(
            Name: cubeIdentifiersGenerator.SanitizeCubeDimensionName(
                cubeModelIdentifiersGenerator.GenerateCubeDimensionName(pipeline)
            ),
            Id: pipeline.Id.ToString()!
        ).ToEnumerable();
    }

    private IEnumerable<PipelineCubeObjectIdentifier> GetRelationshipCubeDimensionNames(IPipeline pipeline)
    {
        IReadOnlyList<PipelineResource> pipelines = solutionModelResources.PipelineResources;
        // This map lets RefersToPipeline tell whether a primary key pipeline belongs to the
        // solution. ToDictionary throws if two pipeline resources share an id.
        IDictionary<DomainObjectId, PipelineResource> pipelinesById =
            pipelines.ToDictionary(p => p.Data.Id);

        // Relationships come only from pipelines with measure groups enabled, and each is hydrated
        // before it is checked. The identifier it yields uses the relationship's id, not a
        // pipeline id.
        return pipelines
            .Where(p => p.Data.Analytics.MeasureGroupEnabled)
            .ToList()
            .SelectMany(p => p.Data.CubeRelationshipsState.CubeRelationshipStates)
            .Select(r => cubeRelationshipHydrater.Hydrate(r, pipelineReferenceFactory))
            .ToList()
            .Where(r => RefersToPipeline(r, pipeline, pipelinesById))
            .ToList()
            .Select(r => new PipelineCubeObjectIdentifier(
                Name: cubeIdentifiersGenerator.SanitizeCubeDimensionName(cubeModelIdentifiersGenerator.GenerateCubeDimensionName(r)),
                Id: r.Id.ToString()
            ));
    }

    private static bool RefersToPipeline(
        ICubeRelationship relationshipInfo,
        IPipeline pipeline,
        IDictionary<DomainObjectId, PipelineResource> pipelinesById)
    {
        IPipeline? primaryKeyPipeline = relationshipInfo.ResolvePrimaryKey();
        if (primaryKeyPipeline == null)
            return false;

        // A primary key pipeline not found among the solution's pipelines is matched by its
        // default-culture display name instead of its id. For example, an outside pipeline named
        // Customer matches this pipeline if it is also named Customer, whatever their ids.
        if (!pipelinesById.ContainsKey(primaryKeyPipeline.Id))
            return primaryKeyPipeline.Name.Display.DefaultCultureValue.Equals(pipeline.Name.Display.DefaultCultureValue);

        // For pipelines inside the solution, matching is by id only.
        return primaryKeyPipeline.Id.Equals(pipeline.Id);
    }

    private static bool HasCube(IWarehouseOnlyModelJudge warehouseOnlyModelJudge, IModelServerProvider modelServerProvider)
    {
        // With no model server the result is false; with one, a cube exists unless the model is
        // warehouse-only.
        return modelServerProvider.ModelServer
            .Select(_ => !warehouseOnlyModelJudge.IsWarehouseOnly())
            .Or(false);
    }
}
