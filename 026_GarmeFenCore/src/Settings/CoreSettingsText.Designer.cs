// Text class for CoreSettingsText.resx: one property a name its callers read, each read from the
// ResourceManager "GarmeFen.Core.Settings.CoreSettingsText" (the resx ships beside this file in its plainest form).
namespace GarmeFen.Core.Settings {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class CoreSettingsText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal CoreSettingsText() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarmeFen.Core.Settings.CoreSettingsText", typeof(CoreSettingsText).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string AllowEmbeddingInIFrameCaption {
            get {
                return ResourceManager.GetString("AllowEmbeddingInIFrameCaption", resourceCulture);
            }
        }

        public static string AllowEmbeddingInIFrameDescription {
            get {
                return ResourceManager.GetString("AllowEmbeddingInIFrameDescription", resourceCulture);
            }
        }

        public static string AnalysisServicesMaxParallelCaption {
            get {
                return ResourceManager.GetString("AnalysisServicesMaxParallelCaption", resourceCulture);
            }
        }

        public static string AnalysisServicesMaxParallelDescription {
            get {
                return ResourceManager.GetString("AnalysisServicesMaxParallelDescription", resourceCulture);
            }
        }

        public static string BreachingDaysLimitCaption {
            get {
                return ResourceManager.GetString("BreachingDaysLimitCaption", resourceCulture);
            }
        }

        public static string BreachingDaysLimitDescription {
            get {
                return ResourceManager.GetString("BreachingDaysLimitDescription", resourceCulture);
            }
        }

        public static string BreachingProcessesLimitCaption {
            get {
                return ResourceManager.GetString("BreachingProcessesLimitCaption", resourceCulture);
            }
        }

        public static string BreachingProcessesLimitDescription {
            get {
                return ResourceManager.GetString("BreachingProcessesLimitDescription", resourceCulture);
            }
        }

        public static string DataModelling {
            get {
                return ResourceManager.GetString("DataModelling", resourceCulture);
            }
        }

        public static string DataSourceConnectionMaximumRetriesCaption {
            get {
                return ResourceManager.GetString("DataSourceConnectionMaximumRetriesCaption", resourceCulture);
            }
        }

        public static string DataSourceConnectionMaximumRetriesDescription {
            get {
                return ResourceManager.GetString("DataSourceConnectionMaximumRetriesDescription", resourceCulture);
            }
        }

        public static string DataSourceConnectionTimeoutCaption {
            get {
                return ResourceManager.GetString("DataSourceConnectionTimeoutCaption", resourceCulture);
            }
        }

        public static string DataSourceConnectionTimeoutDescription {
            get {
                return ResourceManager.GetString("DataSourceConnectionTimeoutDescription", resourceCulture);
            }
        }

        public static string DegreeOfParallelismCaption {
            get {
                return ResourceManager.GetString("DegreeOfParallelismCaption", resourceCulture);
            }
        }

        public static string DegreeOfParallelismDescription {
            get {
                return ResourceManager.GetString("DegreeOfParallelismDescription", resourceCulture);
            }
        }

        public static string Description_AzureTranslationServiceKey {
            get {
                return ResourceManager.GetString("Description_AzureTranslationServiceKey", resourceCulture);
            }
        }

        public static string Description_LegacyBranding {
            get {
                return ResourceManager.GetString("Description_LegacyBranding", resourceCulture);
            }
        }

        public static string Description_LegacyCubeConfigurations {
            get {
                return ResourceManager.GetString("Description_LegacyCubeConfigurations", resourceCulture);
            }
        }

        public static string Description_LegacyDeployToCube {
            get {
                return ResourceManager.GetString("Description_LegacyDeployToCube", resourceCulture);
            }
        }

        public static string Description_LegacyKpis {
            get {
                return ResourceManager.GetString("Description_LegacyKpis", resourceCulture);
            }
        }

        public static string Description_LegacyReportingServicesReports {
            get {
                return ResourceManager.GetString("Description_LegacyReportingServicesReports", resourceCulture);
            }
        }

        public static string Description_LegacyScorecards {
            get {
                return ResourceManager.GetString("Description_LegacyScorecards", resourceCulture);
            }
        }

        public static string Description_LegacySlicers {
            get {
                return ResourceManager.GetString("Description_LegacySlicers", resourceCulture);
            }
        }

        public static string DrainingModeTimeoutMinutesCaption {
            get {
                return ResourceManager.GetString("DrainingModeTimeoutMinutesCaption", resourceCulture);
            }
        }

        public static string DrainingModeTimeoutMinutesDescription {
            get {
                return ResourceManager.GetString("DrainingModeTimeoutMinutesDescription", resourceCulture);
            }
        }

        public static string Error_ParameterShouldBeGreaterThan {
            get {
                return ResourceManager.GetString("Error_ParameterShouldBeGreaterThan", resourceCulture);
            }
        }

        public static string Error_ParameterShouldBeGreaterThanOrEqualTo {
            get {
                return ResourceManager.GetString("Error_ParameterShouldBeGreaterThanOrEqualTo", resourceCulture);
            }
        }

        public static string Error_ParameterShouldBeUnsigned {
            get {
                return ResourceManager.GetString("Error_ParameterShouldBeUnsigned", resourceCulture);
            }
        }

        public static string Error_ParameterShouldBeWithinRange {
            get {
                return ResourceManager.GetString("Error_ParameterShouldBeWithinRange", resourceCulture);
            }
        }

        public static string Error_TimeSpanParameterShouldBeWithinRange {
            get {
                return ResourceManager.GetString("Error_TimeSpanParameterShouldBeWithinRange", resourceCulture);
            }
        }

        public static string FileExportCellLimit_Caption {
            get {
                return ResourceManager.GetString("FileExportCellLimit_Caption", resourceCulture);
            }
        }

        public static string FileExportCellLimit_Description {
            get {
                return ResourceManager.GetString("FileExportCellLimit_Description", resourceCulture);
            }
        }

        public static string FileUploadLimitInMegabytes_Caption {
            get {
                return ResourceManager.GetString("FileUploadLimitInMegabytes_Caption", resourceCulture);
            }
        }

        public static string FileUploadLimitInMegabytes_Description {
            get {
                return ResourceManager.GetString("FileUploadLimitInMegabytes_Description", resourceCulture);
            }
        }

        public static string Heading_LegacyFeatures {
            get {
                return ResourceManager.GetString("Heading_LegacyFeatures", resourceCulture);
            }
        }

        public static string InstalledContentSpecialFolder {
            get {
                return ResourceManager.GetString("InstalledContentSpecialFolder", resourceCulture);
            }
        }

        public static string InstalledTestingContentSpecialFolder {
            get {
                return ResourceManager.GetString("InstalledTestingContentSpecialFolder", resourceCulture);
            }
        }

        public static string Label_AzureTranslationServiceKey {
            get {
                return ResourceManager.GetString("Label_AzureTranslationServiceKey", resourceCulture);
            }
        }

        public static string Label_LegacyBranding {
            get {
                return ResourceManager.GetString("Label_LegacyBranding", resourceCulture);
            }
        }

        public static string Label_LegacyCubeConfigurations {
            get {
                return ResourceManager.GetString("Label_LegacyCubeConfigurations", resourceCulture);
            }
        }

        public static string Label_LegacyDeployToCube {
            get {
                return ResourceManager.GetString("Label_LegacyDeployToCube", resourceCulture);
            }
        }

        public static string Label_LegacyKpis {
            get {
                return ResourceManager.GetString("Label_LegacyKpis", resourceCulture);
            }
        }

        public static string Label_LegacyReportingServicesReports {
            get {
                return ResourceManager.GetString("Label_LegacyReportingServicesReports", resourceCulture);
            }
        }

        public static string Label_LegacyScorecards {
            get {
                return ResourceManager.GetString("Label_LegacyScorecards", resourceCulture);
            }
        }

        public static string Label_LegacySlicers {
            get {
                return ResourceManager.GetString("Label_LegacySlicers", resourceCulture);
            }
        }

        public static string LicenseTypeOverride {
            get {
                return ResourceManager.GetString("LicenseTypeOverride", resourceCulture);
            }
        }

        public static string LicenseTypeOverride_Desc {
            get {
                return ResourceManager.GetString("LicenseTypeOverride_Desc", resourceCulture);
            }
        }

        public static string LiveExcelModeCaption {
            get {
                return ResourceManager.GetString("LiveExcelModeCaption", resourceCulture);
            }
        }

        public static string LiveExcelModeDescription {
            get {
                return ResourceManager.GetString("LiveExcelModeDescription", resourceCulture);
            }
        }

        public static string MapTheme_Dark {
            get {
                return ResourceManager.GetString("MapTheme_Dark", resourceCulture);
            }
        }

        public static string MapTheme_DarkNoLabels {
            get {
                return ResourceManager.GetString("MapTheme_DarkNoLabels", resourceCulture);
            }
        }

        public static string MapTheme_Default {
            get {
                return ResourceManager.GetString("MapTheme_Default", resourceCulture);
            }
        }

        public static string MapTheme_Light {
            get {
                return ResourceManager.GetString("MapTheme_Light", resourceCulture);
            }
        }

        public static string MapTheme_LightNoLabels {
            get {
                return ResourceManager.GetString("MapTheme_LightNoLabels", resourceCulture);
            }
        }

        public static string MapTheme_Satellite {
            get {
                return ResourceManager.GetString("MapTheme_Satellite", resourceCulture);
            }
        }

        public static string MaxModelProcessingSourceThreadsCaption {
            get {
                return ResourceManager.GetString("MaxModelProcessingSourceThreadsCaption", resourceCulture);
            }
        }

        public static string MaxModelProcessingSourceThreadsDescription {
            get {
                return ResourceManager.GetString("MaxModelProcessingSourceThreadsDescription", resourceCulture);
            }
        }

        public static string MaxModelProcessingWarehouseThreadsCaption {
            get {
                return ResourceManager.GetString("MaxModelProcessingWarehouseThreadsCaption", resourceCulture);
            }
        }

        public static string MaxModelProcessingWarehouseThreadsDescription {
            get {
                return ResourceManager.GetString("MaxModelProcessingWarehouseThreadsDescription", resourceCulture);
            }
        }

        public static string Message_LanguageFileNotValid {
            get {
                return ResourceManager.GetString("Message_LanguageFileNotValid", resourceCulture);
            }
        }

        public static string Message_LanguageNoNewChanges {
            get {
                return ResourceManager.GetString("Message_LanguageNoNewChanges", resourceCulture);
            }
        }

        public static string Message_LastOrganizationCannotBeDeleted {
            get {
                return ResourceManager.GetString("Message_LastOrganizationCannotBeDeleted", resourceCulture);
            }
        }

        public static string UnlicensedDataSourceTrialPeriodDaysCaption {
            get {
                return ResourceManager.GetString("UnlicensedDataSourceTrialPeriodDaysCaption", resourceCulture);
            }
        }

        public static string UnlicensedDataSourceTrialPeriodDaysDescription {
            get {
                return ResourceManager.GetString("UnlicensedDataSourceTrialPeriodDaysDescription", resourceCulture);
            }
        }

        public static string cApiService {
            get {
                return ResourceManager.GetString("cApiService", resourceCulture);
            }
        }

        public static string cApplicationMetrics {
            get {
                return ResourceManager.GetString("cApplicationMetrics", resourceCulture);
            }
        }

        public static string cLicensing {
            get {
                return ResourceManager.GetString("cLicensing", resourceCulture);
            }
        }

        public static string cMail {
            get {
                return ResourceManager.GetString("cMail", resourceCulture);
            }
        }

        public static string cMiscellaneous {
            get {
                return ResourceManager.GetString("cMiscellaneous", resourceCulture);
            }
        }

        public static string cNuGetFeeds {
            get {
                return ResourceManager.GetString("cNuGetFeeds", resourceCulture);
            }
        }

        public static string cPerformance {
            get {
                return ResourceManager.GetString("cPerformance", resourceCulture);
            }
        }

        public static string cPublishing {
            get {
                return ResourceManager.GetString("cPublishing", resourceCulture);
            }
        }

        public static string pActiveDirectoryLimit {
            get {
                return ResourceManager.GetString("pActiveDirectoryLimit", resourceCulture);
            }
        }

        public static string pActiveDirectoryLimit_Desc {
            get {
                return ResourceManager.GetString("pActiveDirectoryLimit_Desc", resourceCulture);
            }
        }

        public static string pActivityLogAgeDays {
            get {
                return ResourceManager.GetString("pActivityLogAgeDays", resourceCulture);
            }
        }

        public static string pActivityLogAgeDays_Desc {
            get {
                return ResourceManager.GetString("pActivityLogAgeDays_Desc", resourceCulture);
            }
        }

        public static string pAllowInsecureExternalUrl {
            get {
                return ResourceManager.GetString("pAllowInsecureExternalUrl", resourceCulture);
            }
        }

        public static string pAllowInsecureExternalUrl_Desc {
            get {
                return ResourceManager.GetString("pAllowInsecureExternalUrl_Desc", resourceCulture);
            }
        }

        public static string pAllowScriptsInRichText {
            get {
                return ResourceManager.GetString("pAllowScriptsInRichText", resourceCulture);
            }
        }

        public static string pAllowScriptsInRichText_Desc {
            get {
                return ResourceManager.GetString("pAllowScriptsInRichText_Desc", resourceCulture);
            }
        }

        public static string pApiServiceMode {
            get {
                return ResourceManager.GetString("pApiServiceMode", resourceCulture);
            }
        }

        public static string pApiServiceMode_Desc {
            get {
                return ResourceManager.GetString("pApiServiceMode_Desc", resourceCulture);
            }
        }

        public static string pApplicationLogAgeDays {
            get {
                return ResourceManager.GetString("pApplicationLogAgeDays", resourceCulture);
            }
        }

        public static string pApplicationLogAgeDays_Desc {
            get {
                return ResourceManager.GetString("pApplicationLogAgeDays_Desc", resourceCulture);
            }
        }

        public static string pAutoSolutionUpgradeCheckOverrideMinutes {
            get {
                return ResourceManager.GetString("pAutoSolutionUpgradeCheckOverrideMinutes", resourceCulture);
            }
        }

        public static string pAutoSolutionUpgradeCheckOverrideMinutes_Desc {
            get {
                return ResourceManager.GetString("pAutoSolutionUpgradeCheckOverrideMinutes_Desc", resourceCulture);
            }
        }

        public static string pBenchmarkInterval {
            get {
                return ResourceManager.GetString("pBenchmarkInterval", resourceCulture);
            }
        }

        public static string pBenchmarkInterval_Desc {
            get {
                return ResourceManager.GetString("pBenchmarkInterval_Desc", resourceCulture);
            }
        }

        public static string pCacheTimeoutMinutes {
            get {
                return ResourceManager.GetString("pCacheTimeoutMinutes", resourceCulture);
            }
        }

        public static string pCacheTimeoutMinutes_Desc {
            get {
                return ResourceManager.GetString("pCacheTimeoutMinutes_Desc", resourceCulture);
            }
        }

        public static string pConnectionTimeoutMinutes {
            get {
                return ResourceManager.GetString("pConnectionTimeoutMinutes", resourceCulture);
            }
        }

        public static string pConnectionTimeoutMinutes_Desc {
            get {
                return ResourceManager.GetString("pConnectionTimeoutMinutes_Desc", resourceCulture);
            }
        }

        public static string pCubeUpdateCheckInterval {
            get {
                return ResourceManager.GetString("pCubeUpdateCheckInterval", resourceCulture);
            }
        }

        public static string pCubeUpdateCheckInterval_Desc {
            get {
                return ResourceManager.GetString("pCubeUpdateCheckInterval_Desc", resourceCulture);
            }
        }

        public static string pDataSourceProcessPriority {
            get {
                return ResourceManager.GetString("pDataSourceProcessPriority", resourceCulture);
            }
        }

        public static string pDataSourceProcessPriority_Desc {
            get {
                return ResourceManager.GetString("pDataSourceProcessPriority_Desc", resourceCulture);
            }
        }

        public static string pDatabaseCommandTimeoutSeconds {
            get {
                return ResourceManager.GetString("pDatabaseCommandTimeoutSeconds", resourceCulture);
            }
        }

        public static string pDatabaseCommandTimeoutSeconds_Desc {
            get {
                return ResourceManager.GetString("pDatabaseCommandTimeoutSeconds_Desc", resourceCulture);
            }
        }

        public static string pDefaultHorizontalPageSize {
            get {
                return ResourceManager.GetString("pDefaultHorizontalPageSize", resourceCulture);
            }
        }

        public static string pDefaultHorizontalPageSize_Desc {
            get {
                return ResourceManager.GetString("pDefaultHorizontalPageSize_Desc", resourceCulture);
            }
        }

        public static string pDefaultQueryTimeoutSeconds {
            get {
                return ResourceManager.GetString("pDefaultQueryTimeoutSeconds", resourceCulture);
            }
        }

        public static string pDefaultQueryTimeoutSeconds_Desc {
            get {
                return ResourceManager.GetString("pDefaultQueryTimeoutSeconds_Desc", resourceCulture);
            }
        }

        public static string pDefaultTimeZone {
            get {
                return ResourceManager.GetString("pDefaultTimeZone", resourceCulture);
            }
        }

        public static string pDefaultTimeZone_Desc {
            get {
                return ResourceManager.GetString("pDefaultTimeZone_Desc", resourceCulture);
            }
        }

        public static string pDefaultVerticalPageSize {
            get {
                return ResourceManager.GetString("pDefaultVerticalPageSize", resourceCulture);
            }
        }

        public static string pDefaultVerticalPageSize_Desc {
            get {
                return ResourceManager.GetString("pDefaultVerticalPageSize_Desc", resourceCulture);
            }
        }

        public static string pDiagnosticLogAgeDays {
            get {
                return ResourceManager.GetString("pDiagnosticLogAgeDays", resourceCulture);
            }
        }

        public static string pDiagnosticLogAgeDays_Desc {
            get {
                return ResourceManager.GetString("pDiagnosticLogAgeDays_Desc", resourceCulture);
            }
        }

        public static string pDrillThroughRowLimit {
            get {
                return ResourceManager.GetString("pDrillThroughRowLimit", resourceCulture);
            }
        }

        public static string pDrillThroughRowLimit_Desc {
            get {
                return ResourceManager.GetString("pDrillThroughRowLimit_Desc", resourceCulture);
            }
        }

        public static string pEmailDirectoryUsersOnly {
            get {
                return ResourceManager.GetString("pEmailDirectoryUsersOnly", resourceCulture);
            }
        }

        public static string pEmailDirectoryUsersOnly_Desc {
            get {
                return ResourceManager.GetString("pEmailDirectoryUsersOnly_Desc", resourceCulture);
            }
        }

        public static string pErrorReportAgeDays {
            get {
                return ResourceManager.GetString("pErrorReportAgeDays", resourceCulture);
            }
        }

        public static string pErrorReportAgeDays_Desc {
            get {
                return ResourceManager.GetString("pErrorReportAgeDays_Desc", resourceCulture);
            }
        }

        public static string pEventEvaluationInterval {
            get {
                return ResourceManager.GetString("pEventEvaluationInterval", resourceCulture);
            }
        }

        public static string pEventEvaluationInterval_Desc {
            get {
                return ResourceManager.GetString("pEventEvaluationInterval_Desc", resourceCulture);
            }
        }

        public static string pExternalRouterUrl {
            get {
                return ResourceManager.GetString("pExternalRouterUrl", resourceCulture);
            }
        }

        public static string pExternalRouterUrl_Desc {
            get {
                return ResourceManager.GetString("pExternalRouterUrl_Desc", resourceCulture);
            }
        }

        public static string pExternalUrl {
            get {
                return ResourceManager.GetString("pExternalUrl", resourceCulture);
            }
        }

        public static string pExternalUrl_Desc {
            get {
                return ResourceManager.GetString("pExternalUrl_Desc", resourceCulture);
            }
        }

        public static string pLicenseReportAgeDays {
            get {
                return ResourceManager.GetString("pLicenseReportAgeDays", resourceCulture);
            }
        }

        public static string pLicenseReportAgeDays_Desc {
            get {
                return ResourceManager.GetString("pLicenseReportAgeDays_Desc", resourceCulture);
            }
        }

        public static string pLicenseUpdateScheduleInterval {
            get {
                return ResourceManager.GetString("pLicenseUpdateScheduleInterval", resourceCulture);
            }
        }

        public static string pLicenseUpdateScheduleInterval_Desc {
            get {
                return ResourceManager.GetString("pLicenseUpdateScheduleInterval_Desc", resourceCulture);
            }
        }

        public static string pLogUserActions {
            get {
                return ResourceManager.GetString("pLogUserActions", resourceCulture);
            }
        }

        public static string pLogUserActions_Desc {
            get {
                return ResourceManager.GetString("pLogUserActions_Desc", resourceCulture);
            }
        }

        public static string pLogVerbosity {
            get {
                return ResourceManager.GetString("pLogVerbosity", resourceCulture);
            }
        }

        public static string pLogVerbosity_Desc {
            get {
                return ResourceManager.GetString("pLogVerbosity_Desc", resourceCulture);
            }
        }

        public static string pMaxConnectionPoolSize {
            get {
                return ResourceManager.GetString("pMaxConnectionPoolSize", resourceCulture);
            }
        }

        public static string pMaxConnectionPoolSize_Desc {
            get {
                return ResourceManager.GetString("pMaxConnectionPoolSize_Desc", resourceCulture);
            }
        }

        public static string pMaxModelTasks {
            get {
                return ResourceManager.GetString("pMaxModelTasks", resourceCulture);
            }
        }

        public static string pMaxModelTasks_Desc {
            get {
                return ResourceManager.GetString("pMaxModelTasks_Desc", resourceCulture);
            }
        }

        public static string pMaxPhantomRuns {
            get {
                return ResourceManager.GetString("pMaxPhantomRuns", resourceCulture);
            }
        }

        public static string pMaxPhantomRuns_Desc {
            get {
                return ResourceManager.GetString("pMaxPhantomRuns_Desc", resourceCulture);
            }
        }

        public static string pMaxPublicationRuleRecipientThreads {
            get {
                return ResourceManager.GetString("pMaxPublicationRuleRecipientThreads", resourceCulture);
            }
        }

        public static string pMaxPublicationRuleRecipientThreads_Desc {
            get {
                return ResourceManager.GetString("pMaxPublicationRuleRecipientThreads_Desc", resourceCulture);
            }
        }

        public static string pMaxTasksByModelRetainedByDiagnosticLog {
            get {
                return ResourceManager.GetString("pMaxTasksByModelRetainedByDiagnosticLog", resourceCulture);
            }
        }

        public static string pMaxTasksByModelRetainedByDiagnosticLog_Desc {
            get {
                return ResourceManager.GetString("pMaxTasksByModelRetainedByDiagnosticLog_Desc", resourceCulture);
            }
        }

        public static string pNamedSetCellLimit {
            get {
                return ResourceManager.GetString("pNamedSetCellLimit", resourceCulture);
            }
        }

        public static string pNamedSetCellLimit_Desc {
            get {
                return ResourceManager.GetString("pNamedSetCellLimit_Desc", resourceCulture);
            }
        }

        public static string pNuGetFeedMode {
            get {
                return ResourceManager.GetString("pNuGetFeedMode", resourceCulture);
            }
        }

        public static string pNuGetFeedMode_Desc {
            get {
                return ResourceManager.GetString("pNuGetFeedMode_Desc", resourceCulture);
            }
        }

        public static string pPaginationTimeoutMilliseconds {
            get {
                return ResourceManager.GetString("pPaginationTimeoutMilliseconds", resourceCulture);
            }
        }

        public static string pPaginationTimeoutMilliseconds_Desc {
            get {
                return ResourceManager.GetString("pPaginationTimeoutMilliseconds_Desc", resourceCulture);
            }
        }

        public static string pPersistenceCleanupDayOfWeek {
            get {
                return ResourceManager.GetString("pPersistenceCleanupDayOfWeek", resourceCulture);
            }
        }

        public static string pPersistenceCleanupDayOfWeek_Desc {
            get {
                return ResourceManager.GetString("pPersistenceCleanupDayOfWeek_Desc", resourceCulture);
            }
        }

        public static string pPersistenceCleanupHour {
            get {
                return ResourceManager.GetString("pPersistenceCleanupHour", resourceCulture);
            }
        }

        public static string pPersistenceCleanupHour_Desc {
            get {
                return ResourceManager.GetString("pPersistenceCleanupHour_Desc", resourceCulture);
            }
        }

        public static string pPersistenceCleanupPeriod {
            get {
                return ResourceManager.GetString("pPersistenceCleanupPeriod", resourceCulture);
            }
        }

        public static string pPersistenceCleanupPeriod_Desc {
            get {
                return ResourceManager.GetString("pPersistenceCleanupPeriod_Desc", resourceCulture);
            }
        }

        public static string pPhantomProcessPriority {
            get {
                return ResourceManager.GetString("pPhantomProcessPriority", resourceCulture);
            }
        }

        public static string pPhantomProcessPriority_Desc {
            get {
                return ResourceManager.GetString("pPhantomProcessPriority_Desc", resourceCulture);
            }
        }

        public static string pPreventConsumerDefaultDrillThrough {
            get {
                return ResourceManager.GetString("pPreventConsumerDefaultDrillThrough", resourceCulture);
            }
        }

        public static string pPreventConsumerDefaultDrillThrough_Desc {
            get {
                return ResourceManager.GetString("pPreventConsumerDefaultDrillThrough_Desc", resourceCulture);
            }
        }

        public static string pPrintingServicePoolSize {
            get {
                return ResourceManager.GetString("pPrintingServicePoolSize", resourceCulture);
            }
        }

        public static string pPrintingServicePoolSize_Desc {
            get {
                return ResourceManager.GetString("pPrintingServicePoolSize_Desc", resourceCulture);
            }
        }

        public static string pProcessRunInfoReportInterval {
            get {
                return ResourceManager.GetString("pProcessRunInfoReportInterval", resourceCulture);
            }
        }

        public static string pProcessRunInfoReportInterval_Desc {
            get {
                return ResourceManager.GetString("pProcessRunInfoReportInterval_Desc", resourceCulture);
            }
        }

        public static string pProfilerPath {
            get {
                return ResourceManager.GetString("pProfilerPath", resourceCulture);
            }
        }

        public static string pProfilerPath_Desc {
            get {
                return ResourceManager.GetString("pProfilerPath_Desc", resourceCulture);
            }
        }

        public static string pPublicationMaxSlicerMembers {
            get {
                return ResourceManager.GetString("pPublicationMaxSlicerMembers", resourceCulture);
            }
        }

        public static string pPublicationMaxSlicerMembers_Desc {
            get {
                return ResourceManager.GetString("pPublicationMaxSlicerMembers_Desc", resourceCulture);
            }
        }

        public static string pPublicationRuleFromAddress {
            get {
                return ResourceManager.GetString("pPublicationRuleFromAddress", resourceCulture);
            }
        }

        public static string pPublicationRuleFromAddress_Desc {
            get {
                return ResourceManager.GetString("pPublicationRuleFromAddress_Desc", resourceCulture);
            }
        }

        public static string pPublicationTimeoutMinutes {
            get {
                return ResourceManager.GetString("pPublicationTimeoutMinutes", resourceCulture);
            }
        }

        public static string pPublicationTimeoutMinutes_Desc {
            get {
                return ResourceManager.GetString("pPublicationTimeoutMinutes_Desc", resourceCulture);
            }
        }

        public static string pQueueOverrideTime {
            get {
                return ResourceManager.GetString("pQueueOverrideTime", resourceCulture);
            }
        }

        public static string pQueueOverrideTime_Desc {
            get {
                return ResourceManager.GetString("pQueueOverrideTime_Desc", resourceCulture);
            }
        }

        public static string pReportProductUsage {
            get {
                return ResourceManager.GetString("pReportProductUsage", resourceCulture);
            }
        }

        public static string pReportProductUsage_Desc {
            get {
                return ResourceManager.GetString("pReportProductUsage_Desc", resourceCulture);
            }
        }

        public static string pScorecardKpiThreads {
            get {
                return ResourceManager.GetString("pScorecardKpiThreads", resourceCulture);
            }
        }

        public static string pScorecardKpiThreads_Desc {
            get {
                return ResourceManager.GetString("pScorecardKpiThreads_Desc", resourceCulture);
            }
        }

        public static string pSearchTokenGroups {
            get {
                return ResourceManager.GetString("pSearchTokenGroups", resourceCulture);
            }
        }

        public static string pSearchTokenGroups_Desc {
            get {
                return ResourceManager.GetString("pSearchTokenGroups_Desc", resourceCulture);
            }
        }

        public static string pSeqApiKey {
            get {
                return ResourceManager.GetString("pSeqApiKey", resourceCulture);
            }
        }

        public static string pSeqApiKey_Desc {
            get {
                return ResourceManager.GetString("pSeqApiKey_Desc", resourceCulture);
            }
        }

        public static string pSeqUrl {
            get {
                return ResourceManager.GetString("pSeqUrl", resourceCulture);
            }
        }

        public static string pSeqUrl_Desc {
            get {
                return ResourceManager.GetString("pSeqUrl_Desc", resourceCulture);
            }
        }

        public static string pSlicerComboBoxLimit {
            get {
                return ResourceManager.GetString("pSlicerComboBoxLimit", resourceCulture);
            }
        }

        public static string pSlicerComboBoxLimit_Desc {
            get {
                return ResourceManager.GetString("pSlicerComboBoxLimit_Desc", resourceCulture);
            }
        }

        public static string pSmtpAuthenticationUserName {
            get {
                return ResourceManager.GetString("pSmtpAuthenticationUserName", resourceCulture);
            }
        }

        public static string pSmtpAuthenticationUserName_Desc {
            get {
                return ResourceManager.GetString("pSmtpAuthenticationUserName_Desc", resourceCulture);
            }
        }

        public static string pSmtpAuthenticationUserPassword {
            get {
                return ResourceManager.GetString("pSmtpAuthenticationUserPassword", resourceCulture);
            }
        }

        public static string pSmtpAuthenticationUserPassword_Desc {
            get {
                return ResourceManager.GetString("pSmtpAuthenticationUserPassword_Desc", resourceCulture);
            }
        }

        public static string pSmtpEnableSsl {
            get {
                return ResourceManager.GetString("pSmtpEnableSsl", resourceCulture);
            }
        }

        public static string pSmtpEnableSsl_Desc {
            get {
                return ResourceManager.GetString("pSmtpEnableSsl_Desc", resourceCulture);
            }
        }

        public static string pSmtpPort {
            get {
                return ResourceManager.GetString("pSmtpPort", resourceCulture);
            }
        }

        public static string pSmtpPort_Desc {
            get {
                return ResourceManager.GetString("pSmtpPort_Desc", resourceCulture);
            }
        }

        public static string pSmtpServerIP {
            get {
                return ResourceManager.GetString("pSmtpServerIP", resourceCulture);
            }
        }

        public static string pSmtpServerIP_Desc {
            get {
                return ResourceManager.GetString("pSmtpServerIP_Desc", resourceCulture);
            }
        }

        public static string pTaskLogAgeDays {
            get {
                return ResourceManager.GetString("pTaskLogAgeDays", resourceCulture);
            }
        }

        public static string pTaskLogAgeDays_Desc {
            get {
                return ResourceManager.GetString("pTaskLogAgeDays_Desc", resourceCulture);
            }
        }

        public static string pTenantId {
            get {
                return ResourceManager.GetString("pTenantId", resourceCulture);
            }
        }

        public static string pTenantId_Desc {
            get {
                return ResourceManager.GetString("pTenantId_Desc", resourceCulture);
            }
        }

        public static string pTreeViewChildLimit {
            get {
                return ResourceManager.GetString("pTreeViewChildLimit", resourceCulture);
            }
        }

        public static string pTreeViewChildLimit_Desc {
            get {
                return ResourceManager.GetString("pTreeViewChildLimit_Desc", resourceCulture);
            }
        }

        public static string pUseNewUIByDefault {
            get {
                return ResourceManager.GetString("pUseNewUIByDefault", resourceCulture);
            }
        }

        public static string pUseNewUIByDefault_Desc {
            get {
                return ResourceManager.GetString("pUseNewUIByDefault_Desc", resourceCulture);
            }
        }

        public static string pWarehouseQueryTimeoutMinutes {
            get {
                return ResourceManager.GetString("pWarehouseQueryTimeoutMinutes", resourceCulture);
            }
        }

        public static string pWarehouseQueryTimeoutMinutes_Desc {
            get {
                return ResourceManager.GetString("pWarehouseQueryTimeoutMinutes_Desc", resourceCulture);
            }
        }
    }
}
