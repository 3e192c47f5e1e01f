/*
 * Declares the modeller's feature switches as static readonly fields. Each is a FeatureSwitch
 * named after its own field through nameof and placed in the Experimental group. Because the name
 * comes from nameof, renaming a field changes the name the switch is known by. The fields are
 * created once, when the class is first touched, and every caller shares them.
 */
using GarmeFen.Core.FeatureSwitching;
using Pelvazo.FeatureSwitching;

namespace ObmeDor.UI
{
    /// <summary>
    /// The modeller's switches, one static field each (gathered by ModellerFeatureSwitchesProvider).
    /// Written from the fields its callers read; every switch is off unless overridden, which is the
    /// path the callers take by default.
    /// </summary>
    public static class ModellerSwitch
    {
        /// <summary>
        /// The fields are kept in alphabetical order of name. Each passes nameof of itself, so the
        /// switch name always equals the field name exactly, including case.
        /// </summary>
        public static readonly FeatureSwitch CacheDataSourceCompanyTables = new FeatureSwitch(nameof(CacheDataSourceCompanyTables), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch ClassificationStep = new FeatureSwitch(nameof(ClassificationStep), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch CreateCheckpointsDuringUpgrade = new FeatureSwitch(nameof(CreateCheckpointsDuringUpgrade), FeatureSwitchGroup.Experimental);
        /// <summary>
        /// The Disable and Enable prefixes are only part of the name. Every field is built the same
        /// way, so whether a switch that is set turns behaviour on or off depends solely on how
        /// callers read it.
        /// </summary>
        public static readonly FeatureSwitch DisableDataSourceProcessPooling = new FeatureSwitch(nameof(DisableDataSourceProcessPooling), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch DisableDefaultModelOwners = new FeatureSwitch(nameof(DisableDefaultModelOwners), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch DistributedRateLimiting = new FeatureSwitch(nameof(DistributedRateLimiting), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch EmailDataLimitNotifications = new FeatureSwitch(nameof(EmailDataLimitNotifications), FeatureSwitchGroup.Experimental);
        /// <summary>
        /// EnableDataGatewayWampKillAllPermissions and EnableDataSourceWampKillAllPermissions are
        /// separate instances. Setting one leaves the other untouched, even though their names
        /// differ only in one word.
        /// </summary>
        public static readonly FeatureSwitch EnableDataGatewayWampKillAllPermissions = new FeatureSwitch(nameof(EnableDataGatewayWampKillAllPermissions), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch EnableDataSourceWampKillAllPermissions = new FeatureSwitch(nameof(EnableDataSourceWampKillAllPermissions), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch EnableJobViewModelLogging = new FeatureSwitch(nameof(EnableJobViewModelLogging), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch EnableReconnectingWampChannels = new FeatureSwitch(nameof(EnableReconnectingWampChannels), FeatureSwitchGroup.Experimental);
        /// <summary>
        /// ForceSimpleModelView here and NewSimpleModelView with its DatePipeline and Roles
        /// variants below are separate switches. Nothing in this class ties them, so any one can be
        /// set without the others.
        /// </summary>
        public static readonly FeatureSwitch ForceSimpleModelView = new FeatureSwitch(nameof(ForceSimpleModelView), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch ForceUpgradeOnScheduledModelProcess = new FeatureSwitch(nameof(ForceUpgradeOnScheduledModelProcess), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch HistoryStepDataAutoBackups = new FeatureSwitch(nameof(HistoryStepDataAutoBackups), FeatureSwitchGroup.Experimental);
        /// <summary>
        /// These two switches and the later SimplerDataSourceCounting and
        /// SimplerDataSourceLicensing all carry licence or data-source words in their names, but
        /// each is its own instance with its own state.
        /// </summary>
        public static readonly FeatureSwitch LicensedDataSourceDisabling = new FeatureSwitch(nameof(LicensedDataSourceDisabling), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch LicensedSolutionModules = new FeatureSwitch(nameof(LicensedSolutionModules), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch ModelProcessingTimeTracking = new FeatureSwitch(nameof(ModelProcessingTimeTracking), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch ModelWizardSolutionFolder = new FeatureSwitch(nameof(ModelWizardSolutionFolder), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch ModelWizardUXImprovements = new FeatureSwitch(nameof(ModelWizardUXImprovements), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch MyobAutoAllocatesOAuthApps = new FeatureSwitch(nameof(MyobAutoAllocatesOAuthApps), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch NewSimpleModelView = new FeatureSwitch(nameof(NewSimpleModelView), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch NewSimpleModelViewDatePipeline = new FeatureSwitch(nameof(NewSimpleModelViewDatePipeline), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch NewSimpleModelViewRoles = new FeatureSwitch(nameof(NewSimpleModelViewRoles), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch NonAccessSolutionOnDemandRefreshSupport = new FeatureSwitch(nameof(NonAccessSolutionOnDemandRefreshSupport), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch NonAccessSolutionRealTimeSupport = new FeatureSwitch(nameof(NonAccessSolutionRealTimeSupport), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch NugetPackageCleanUp = new FeatureSwitch(nameof(NugetPackageCleanUp), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch PerCompanyProcessing = new FeatureSwitch(nameof(PerCompanyProcessing), FeatureSwitchGroup.Experimental);
        /// <summary>
        /// ProcessingTimeLimitEnforcement and ProcessingTimeLimitWarnings are independent, so
        /// either may be on without the other, and neither is derived from
        /// ModelProcessingTimeTracking.
        /// </summary>
        public static readonly FeatureSwitch ProcessingTimeLimitEnforcement = new FeatureSwitch(nameof(ProcessingTimeLimitEnforcement), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch ProcessingTimeLimitWarnings = new FeatureSwitch(nameof(ProcessingTimeLimitWarnings), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch RealTimeAnalyticsRefresh = new FeatureSwitch(nameof(RealTimeAnalyticsRefresh), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch RefreshAnyAnalytic = new FeatureSwitch(nameof(RefreshAnyAnalytic), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch RegularProcessRunInfoReport = new FeatureSwitch(nameof(RegularProcessRunInfoReport), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch ReplaceProcessConfigurationsOnSolutionUpgrade = new FeatureSwitch(nameof(ReplaceProcessConfigurationsOnSolutionUpgrade), FeatureSwitchGroup.Experimental);
        /// <summary>
        /// The three rate-limiting switches, DistributedRateLimiting above, this one and
        /// RowSizeRateLimiting, are likewise separate flags.
        /// </summary>
        public static readonly FeatureSwitch ResourceUnitsSourceReadRateLimiting = new FeatureSwitch(nameof(ResourceUnitsSourceReadRateLimiting), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch RowSizeRateLimiting = new FeatureSwitch(nameof(RowSizeRateLimiting), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch ShowTabularUISettings = new FeatureSwitch(nameof(ShowTabularUISettings), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch SimplerDataSourceCounting = new FeatureSwitch(nameof(SimplerDataSourceCounting), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch SimplerDataSourceLicensing = new FeatureSwitch(nameof(SimplerDataSourceLicensing), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch SkipDataSourceConnectionTestForOfflineGateways = new FeatureSwitch(nameof(SkipDataSourceConnectionTestForOfflineGateways), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch SolutionImportConflictResolution = new FeatureSwitch(nameof(SolutionImportConflictResolution), FeatureSwitchGroup.Experimental);
        /// <summary>
        /// No shared object groups the SolutionUpgrade switches; alphabetical order alone places
        /// them together.
        /// </summary>
        public static readonly FeatureSwitch SolutionUpgradeOnScheduledModelProcess = new FeatureSwitch(nameof(SolutionUpgradeOnScheduledModelProcess), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch SolutionUpgradeRename = new FeatureSwitch(nameof(SolutionUpgradeRename), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch SolutionUpgradeSkipTemporaryFolder = new FeatureSwitch(nameof(SolutionUpgradeSkipTemporaryFolder), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch SupportNewerDataGatewayMinorVersions = new FeatureSwitch(nameof(SupportNewerDataGatewayMinorVersions), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch TechnicalProcessLogs = new FeatureSwitch(nameof(TechnicalProcessLogs), FeatureSwitchGroup.Experimental);
        public static readonly FeatureSwitch UsedByAnalyticsForColumnsAndHierarchies = new FeatureSwitch(nameof(UsedByAnalyticsForColumnsAndHierarchies), FeatureSwitchGroup.Experimental);
        /// <summary>
        /// Every switch here uses FeatureSwitchGroup.Experimental, so the group argument cannot
        /// tell one switch from another.
        /// </summary>
        public static readonly FeatureSwitch WarehouseVisiblePipelineSetting = new FeatureSwitch(nameof(WarehouseVisiblePipelineSetting), FeatureSwitchGroup.Experimental);
    }
}
