namespace ObmeDor.Core.IncrementalLoad
{
    /// <summary>
    /// Display texts of <see cref="FullLoadReasonCode"/>, one per member (text class; reads the ResourceManager
    /// names ObmeDor.Core.IncrementalLoad.FullLoadReasonText).
    /// </summary>
    public class FullLoadReasonText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal FullLoadReasonText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.IncrementalLoad.FullLoadReasonText", typeof(FullLoadReasonText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string IncrementalSettingsHashStale => ResourceManager.GetString("IncrementalSettingsHashStale", resourceCulture);

        public static string StagingHashIsStale => ResourceManager.GetString("StagingHashIsStale", resourceCulture);

        public static string NoTimestampsRecorded => ResourceManager.GetString("NoTimestampsRecorded", resourceCulture);

        public static string Unknown => ResourceManager.GetString("Unknown", resourceCulture);

        public static string PrerequisitePipelinesHaveBeenFullLoaded => ResourceManager.GetString("PrerequisitePipelinesHaveBeenFullLoaded", resourceCulture);

        public static string WarehouseHashIsStale => ResourceManager.GetString("WarehouseHashIsStale", resourceCulture);

        public static string IncrementalDisabledThisRun => ResourceManager.GetString("IncrementalDisabledThisRun", resourceCulture);

        public static string TableRecreated => ResourceManager.GetString("TableRecreated", resourceCulture);

        public static string TableNewlyCreated => ResourceManager.GetString("TableNewlyCreated", resourceCulture);

        public static string PipelineSourceIncrementalDisabled => ResourceManager.GetString("PipelineSourceIncrementalDisabled", resourceCulture);

        public static string NoStagingKeysDefined => ResourceManager.GetString("NoStagingKeysDefined", resourceCulture);

        public static string TimestampColumnNotSelected => ResourceManager.GetString("TimestampColumnNotSelected", resourceCulture);

        public static string TimestampColumnDoesNotExistInTable => ResourceManager.GetString("TimestampColumnDoesNotExistInTable", resourceCulture);

        public static string NoDataSourceIncrementalSettings => ResourceManager.GetString("NoDataSourceIncrementalSettings", resourceCulture);

        public static string CorruptTimestampsRecorded => ResourceManager.GetString("CorruptTimestampsRecorded", resourceCulture);

        public static string NoWarehouseKeysDefined => ResourceManager.GetString("NoWarehouseKeysDefined", resourceCulture);

        public static string PipelineWarehouseIncrementalIsDisabled => ResourceManager.GetString("PipelineWarehouseIncrementalIsDisabled", resourceCulture);

        public static string KeyUniquenessNotEnforced => ResourceManager.GetString("KeyUniquenessNotEnforced", resourceCulture);

        public static string WarehouseModifiedTimeColumnNotExistingInTable => ResourceManager.GetString("WarehouseModifiedTimeColumnNotExistingInTable", resourceCulture);

        public static string PartitioningFullLoad => ResourceManager.GetString("PartitioningFullLoad", resourceCulture);

        public static string PartiallyMaterialized => ResourceManager.GetString("PartiallyMaterialized", resourceCulture);

        public static string MissingDeletesCapturedTo => ResourceManager.GetString("MissingDeletesCapturedTo", resourceCulture);

        public static string AutoNotConfiguredToAvoidFullLoad => ResourceManager.GetString("AutoNotConfiguredToAvoidFullLoad", resourceCulture);

        public static string AutoWithFullActiveDataRange => ResourceManager.GetString("AutoWithFullActiveDataRange", resourceCulture);
    }
}
