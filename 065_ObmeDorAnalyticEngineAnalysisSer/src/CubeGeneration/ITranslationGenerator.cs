/*
 * Builds a Translation array from a localized caption and description, without the caption column
 * that the AttributeTranslation variant takes.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    internal interface ITranslationGenerator
    {
        Translation[] GenerateTranslations(CLocalizedString caption, CLocalizedString description);
    }
}
