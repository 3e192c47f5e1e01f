/*
 * Codes for Cx migration job steps, covering cube settings and model loading, date settings and
 * pipeline import, and pipeline configuration.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Models.Jobs.CxMigration
{
    [JavaScriptEnum("ObmeDor.UI.Models.Jobs.CxMigration")]
    [LocalizableEnum(typeof(CxMigrationJobCodeText))]
    public enum CxMigrationJobCode
    {
        LoadCubeSettings,
        LoadCubeModel,
        ImportDateSettings,
        ImportPipelines,
        ImportPipeline,
        ConfigurePipelines
    }
}
