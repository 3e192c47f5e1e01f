/*
 * Codes that explain why a pipeline full-loads instead of loading incrementally, tied by
 * LocalizableEnum to FullLoadReasonText. The values are implicit and follow declaration order,
 * from IncrementalSettingsHashStale 0 and StagingHashIsStale 1 up to AutoWithFullActiveDataRange
 * 23, so append new codes at the end to keep existing numbers stable.
 */
using Pelvazo.Localization;

namespace ObmeDor.Core.IncrementalLoad
{
    [LocalizableEnum(typeof(FullLoadReasonText))]
    public enum FullLoadReasonCode
    {
        IncrementalSettingsHashStale,
        StagingHashIsStale,
        NoTimestampsRecorded,
        Unknown,
        PrerequisitePipelinesHaveBeenFullLoaded,
        WarehouseHashIsStale,
        IncrementalDisabledThisRun,
        TableRecreated,
        TableNewlyCreated,
        PipelineSourceIncrementalDisabled,
        NoStagingKeysDefined,
        TimestampColumnNotSelected,
        TimestampColumnDoesNotExistInTable,
        NoDataSourceIncrementalSettings,
        CorruptTimestampsRecorded,
        NoWarehouseKeysDefined,
        PipelineWarehouseIncrementalIsDisabled,
        KeyUniquenessNotEnforced,
        WarehouseModifiedTimeColumnNotExistingInTable,
        PartitioningFullLoad,
        PartiallyMaterialized,
        MissingDeletesCapturedTo,
        AutoNotConfiguredToAvoidFullLoad,
        AutoWithFullActiveDataRange,
    }
}
