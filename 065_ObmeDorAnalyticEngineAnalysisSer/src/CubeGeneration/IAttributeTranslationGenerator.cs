/*
 * Builds an AttributeTranslation array from a localized caption, a caption CColumn and a localized
 * description; ITranslationGenerator does the same without the column.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    public interface IAttributeTranslationGenerator
    {
        AttributeTranslation[] GenerateTranslations(CLocalizedString caption, CColumn captionColumn, CLocalizedString description);
    }
}
