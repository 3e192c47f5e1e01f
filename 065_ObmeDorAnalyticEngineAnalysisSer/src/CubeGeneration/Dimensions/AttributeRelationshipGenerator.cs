/*
 * Turns one model dimension attribute into a relationship entry that another attribute of the same
 * dimension points to. The entry uses the attribute's sanitized name and id, with translations
 * from its caption.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions;

using CubeModel = ObmeDor.CubeModel;

internal class AttributeRelationshipGenerator : IAttributeRelationshipGenerator
{
    private readonly ITranslationGenerator translationGenerator;
    private readonly IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator;

    public AttributeRelationshipGenerator(ITranslationGenerator translationGenerator,
        IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator)
    {
        this.translationGenerator = translationGenerator;
        this.identifiersGenerator = identifiersGenerator;
    }

    public AttributeRelationship Generate(CubeModel.DimensionAttribute attribute)
    {
        // Every relationship produced here is Flexible, whatever the attribute. The second
        // translation argument is null, so only the caption feeds the translations.
        return new AttributeRelationship
        {
            Name = identifiersGenerator.SanitizeDimensionAttributeName(attribute.Name),
            AttributeId = identifiersGenerator.SanitizeDimensionAttributeId(attribute.Id),
            RelationshipType = AttributeRelationshipType.Flexible,
            Translations = translationGenerator.GenerateTranslations(attribute.Caption, null)
        };
    }
}
