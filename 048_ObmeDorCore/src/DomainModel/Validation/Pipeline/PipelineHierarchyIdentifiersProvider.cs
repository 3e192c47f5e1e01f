/*
 * Lists a pipeline's dimension hierarchies as name and id pairs, naming each one through the
 * sanitizing cube identifier generator; the class is registered per lifetime scope.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Analytics.TabularModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

[InstancePerLifetimeScope(As = new[] { typeof(IPipelineHierarchyIdentifiersProvider) })]
public class PipelineHierarchyIdentifiersProvider : IPipelineHierarchyIdentifiersProvider
{
    private readonly IDerivedColumnTranslationsFactory _derivedColumnTranslationsFactory;
    private readonly ISanitizingCubeIdentifiersGenerator _sanitizingCubeIdentifiersGenerator;

    public PipelineHierarchyIdentifiersProvider(
        IDerivedColumnTranslationsFactory derivedColumnTranslationsFactory,
        ISanitizingCubeIdentifiersGenerator sanitizingCubeIdentifiersGenerator)
    {
        _derivedColumnTranslationsFactory = derivedColumnTranslationsFactory;
        _sanitizingCubeIdentifiersGenerator = sanitizingCubeIdentifiersGenerator;
    }


    public IEnumerable<PipelineCubeObjectIdentifier> GetHierarchyIdentifiers(IPipeline pipeline)
    {
        // A pipeline without dimension analytics has no hierarchies, so a new empty list is
        // returned instead of null.
        if (!pipeline.Analytics.DimensionEnabled)
        {
            return new List<PipelineCubeObjectIdentifier>();
        }

        // A new hierarchy provider is built on every call and reads the hierarchies from the
        // pipeline's own schema; ToList materializes the result, so callers enumerate a fixed
        // list.
        var hierarchyProvider = new DimensionHierarchyProvider(_derivedColumnTranslationsFactory);
        
        return hierarchyProvider.GetHierarchies(pipeline, pipeline.Schema).Select(h=> new PipelineCubeObjectIdentifier(_sanitizingCubeIdentifiersGenerator.GenerateHierarchyName(h), h.Id.Value)).ToList();
    }
}
