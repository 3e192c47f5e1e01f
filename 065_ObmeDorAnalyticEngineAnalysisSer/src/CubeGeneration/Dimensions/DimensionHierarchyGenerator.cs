/*
 * Converts a model hierarchy into a server hierarchy with a sanitized id and name, translations
 * from its caption and description, and one level per model level. Level building is delegated to
 * the level generator, so changes to how levels are built belong there.
 */
using System.Linq;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions;

using CubeModel = ObmeDor.CubeModel;

internal class DimensionHierarchyGenerator : IDimensionHierarchyGenerator
{
    private readonly IDimensionHierarchyLevelGenerator levelGenerator;
    private readonly IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator;
    private readonly ITranslationGenerator translationGenerator;

    public DimensionHierarchyGenerator(IDimensionHierarchyLevelGenerator levelGenerator,
        IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator, ITranslationGenerator translationGenerator)
    {
        this.levelGenerator = levelGenerator;
        this.identifiersGenerator = identifiersGenerator;
        this.translationGenerator = translationGenerator;
    }

    public DimensionHierarchy Generate(CubeModel.CHierarchy hierarchy)
    {
        // The description is null when the model has none, because it is read through a
        // null-conditional access.
        return new DimensionHierarchy
        {
            Id = identifiersGenerator.SanitizeHierarchyId(hierarchy.Id),
            Name = identifiersGenerator.SanitizeHierarchyName(hierarchy.Name),
            Description = hierarchy.Description?.DefaultValue,
            Levels = GenerateLevels(hierarchy),
            Translations = GenerateTranslations(hierarchy)
        };
    }

    private Translation[] GenerateTranslations(CubeModel.CHierarchy analytics)
    {
        return translationGenerator.GenerateTranslations(analytics.Caption, analytics.Description);
    }

    private DimensionHierarchyLevel[] GenerateLevels(CubeModel.CHierarchy hierarchyAnalytics)
    {
        // Levels keep the order of the model's level list, producing one output level per input
        // level.
        return hierarchyAnalytics.Levels.Select(GenerateLevel).ToArray();
    }

    private DimensionHierarchyLevel GenerateLevel(CubeModel.CHierarchyLevel level)
    {
        return levelGenerator.Generate(level);
    }
}
