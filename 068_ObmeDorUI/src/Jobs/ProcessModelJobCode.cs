/*
 * Step codes for model processing, localized through a text resource and exported to JavaScript.
 * Blank lines group them into: checking for updates; top-level update, process and publish steps;
 * warehouse and pipeline materialization; cube processing; tabular model processing;
 * published-model updates; relationship materialization; reporting calculations; partitioned
 * loading; cleanup; picklist loading; warehouse maintenance; and Tableau deployment.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Jobs
{
    [LocalizableEnum(typeof(ProcessModelJobCodeText))]
    [JavaScriptEnum("ObmeDor.UI.Jobs")]
    public enum ProcessModelJobCode
    {
        /// <summary>
        /// Values are assigned by position from zero, so inserting a member anywhere shifts the
        /// value of every member after it.
        /// </summary>
        CheckForModelUpdates,

        UpdateModel,
        ProcessModel,
        ProcessAndPublishModel,
        CheckCubeStatus,
        CheckDataSourceLicense,

        ValidateModel,
        PublishModel,
        CleanupWarehouse,
        PublishPipeline,
        PublishRoles,
        PublishODataRoles,
        ProcessWarehouse,
        ProcessPipeline,
        MaterializeTableSource,
        ReadFromSource,
        MaterializeStepHistory,
        MaterializeStepRest,
        MaterializeStepForecasting,
        MaterializeResult,
        ValidateResult,

        ProcessCube,
        PublishCubeChanges,

        ProcessTabularModel,
        PublishTabularModelChanges,

        UpdatePublishedModel,

        CleanupPipelineRelationships,
        MaterializePipelineRelationships,

        DeployReportingCalculations,
        DeployedReportingCalculation,
        UserReportingCalculations,
        SystemReportingCalculations,

        LoadingDataOverPartitions,
        PartitionLoadingData,
        PartitionLoadingDataSpans,
        PartitionLoadingBulkData,
        PartitionLoadingLastSpanningPartition,

        PostProcessCleanup,

        LoadAllPicklistMembers,
        LoadPicklistMembers,

        WarehouseMaintenance,

        DeployToTableau,
        RefreshTableauDatasources,
        RefreshTableauDatasource,
    }
}
