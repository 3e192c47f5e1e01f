/*
 * Ways a pipeline result can be materialized, numbered 0 to 4. The exported name is built with
 * nameof and evaluates to "ObmeDor.UI.Pipeline".
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.UI.Models.Pipeline
{
    [LocalizableEnum(typeof(MaterializationModeText))]
    [JavaScriptEnum(nameof(ObmeDor) + "." + nameof(UI) + "." + nameof(Pipeline))]
    public enum MaterializationMode
    {
        Auto = 0,
        View = 1,
        Table = 2,
        OptimizedForReporting = 3,
        TrackChanges = 4,
    }
}
