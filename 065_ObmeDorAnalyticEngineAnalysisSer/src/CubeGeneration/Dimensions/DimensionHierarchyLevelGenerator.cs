/*
 * Builds one hierarchy level from a model level. The level's id and its source attribute id are
 * both the sanitized attribute id, so each level is identified by the attribute it is built on.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions;

using CubeModel = ObmeDor.CubeModel;

internal class DimensionHierarchyLevelGenerator : IDimensionHierarchyLevelGenerator
{
    private readonly IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator;
    private readonly ITranslationGenerator translationGenerator;

    public DimensionHierarchyLevelGenerator(IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator,
        ITranslationGenerator translationGenerator)
    {
        this.identifiersGenerator = identifiersGenerator;
        this.translationGenerator = translationGenerator;
    }

    public DimensionHierarchyLevel Generate(CubeModel.CHierarchyLevel level)
    {
        // The name uses the hierarchy-level sanitizer on the level's own name, not the attribute
        // name, so a level can be named differently from its attribute.
        return new DimensionHierarchyLevel
        {
            Id = identifiersGenerator.SanitizeDimensionAttributeId(level.AttributeId),
            Name = identifiersGenerator.SanitizeHierarchyLevelName(level.Name),
            Description = level.Description?.DefaultValue,
            SourceAttributeId = identifiersGenerator.SanitizeDimensionAttributeId(level.AttributeId),
            Translations = translationGenerator.GenerateTranslations(level.Caption, level.Description)
        };
    }
}
