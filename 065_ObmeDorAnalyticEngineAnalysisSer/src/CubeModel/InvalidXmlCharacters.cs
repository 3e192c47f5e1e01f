/*
 * The DefaultValue attribute names Preserve, which is also the zero member and so equals
 * default(InvalidXmlCharacters).
 */
using System.ComponentModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    [DefaultValue(InvalidXmlCharacters.Preserve)]
    public enum InvalidXmlCharacters
    {
        Preserve,
        Remove,
        Replace
    }
}
