/*
 * Step codes shared across jobs: saving pipelines and data sources, refreshing schemas, processing
 * scripts, dropping the warehouse, and pre- and post-structure scripts. Localized through a text
 * resource and exported to JavaScript; values are positional.
 */
using Pelvazo.Localization;
using ObmeDor.UI.Localization;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Jobs
{
    [LocalizableEnum(typeof(CommonJobCodeText))]
    [JavaScriptEnum("ObmeDor.UI.Jobs")]
    public enum CommonJobCode
    {
        SavePipelines,
        SavePipeline,
        SaveDataSource,
        RefreshPipelinesSourceSchema,
        RefreshPipelineSourceSchema,
        RefreshPipelinesSchemas,
        RefreshPipelineSchemas,
        ProcessScript,
        ProcessScriptWithPrefix,
        ProcessScriptStatement,
        DropWarehouse,
        PreStructureScripts,
        PostStructureScripts
    }
}
