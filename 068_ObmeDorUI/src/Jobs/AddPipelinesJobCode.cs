/*
 * Names the steps of an add-pipelines job in four blank-line groups: creating pipelines,
 * previewing and profiling them, configuring them from source, and configuring them from data. The
 * enum is localized through a text resource and exported to JavaScript.
 */
using Pelvazo.Localization;
using ObmeDor.UI.Localization;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Jobs
{
    [LocalizableEnum(typeof(AddPipelinesJobCodeText))]
    [JavaScriptEnum("ObmeDor.UI.Jobs")]
    public enum AddPipelinesJobCode
    {
        /// <summary>
        /// Values are assigned by position from zero, so inserting or reordering members shifts the
        /// numbers that follow.
        /// </summary>
        CreatePipelines,
        CreatePipeline,
        TestDataSource,

        PreviewAndProfilePipelines,
        PreviewAndProfilePipeline,
        PreviewPipeline,
        ProfilePipeline,

        ConfigurePipelinesFromSource,
        ConfigurePipelineFromSource,
        SourceRelationshipDetection,
        DataRelationshipDetection,
        DateRelationshipDetection,

        ConfigurePipelinesFromData,
        DetectPrimaryKeys,
        SetInitialColumnSelection,
        GenerateTruncatedDateColumns,
        PopulateAnalytics,
        UpdateDataSupplierColumns,
    }
}
