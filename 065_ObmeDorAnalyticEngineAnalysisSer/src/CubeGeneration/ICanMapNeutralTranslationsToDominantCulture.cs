/*
 * Takes a source CLocalizedString and returns a separate CLocalizedString with its translations
 * mapped by culture.
 */
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    internal interface ICanMapNeutralTranslationsToDominantCulture
    {
        CLocalizedString MapNeutralTranslationsToDominant(CLocalizedString source);
    }
}
