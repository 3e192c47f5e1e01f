/*
 * Given one CultureInfo, returns an IEnumerable of CultureInfo values chosen by the
 * implementation.
 */
using System.Collections.Generic;
using System.Globalization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    public interface IDominantSubCultureProvider
    {
        IEnumerable<CultureInfo> GetDominantSubCulturesIfNeutral(CultureInfo culture);
    }
}
