/*
 * Declares the core's feature switches as static readonly fields, built once when the class is
 * first used and then shared by every reader. Every switch has the same shape: a name string equal
 * to the field identifier, the Experimental group and stage, and a description that is the name
 * split into lower-case words. The fields are sorted alphabetically by name, and a new switch
 * belongs at its sorted place rather than at the end.
 */
using Pelvazo.FeatureSwitching;

namespace GarmeFen.Core
{
    /// <summary>
    /// The core's feature switches, one for each name the code reads. Each is off until an
    /// override (FeatureSwitchOverrides) turns it on.
    /// </summary>
    public static class CoreSwitch
    {
        /// <summary>
        /// The name string is passed separately from the field identifier. Renaming the field alone
        /// leaves the switch's name, and anything keyed by it, unchanged, so the two must be edited
        /// together.
        /// </summary>
        public static readonly FeatureSwitch AnalysisServicesMaxParallelApplicationSetting = new FeatureSwitch(
            name: "AnalysisServicesMaxParallelApplicationSetting",
            group: FeatureSwitchGroup.Experimental,
            description: "Analysis services max parallel application setting.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// The description lower-cases every word after the first: ApplyMaxDopOnProcessModel
        /// becomes "Apply max dop on process model."
        /// </summary>
        public static readonly FeatureSwitch ApplyMaxDopOnProcessModel = new FeatureSwitch(
            name: "ApplyMaxDopOnProcessModel",
            group: FeatureSwitchGroup.Experimental,
            description: "Apply max dop on process model.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch AutoResizingAzureWarehouseDB = new FeatureSwitch(
            name: "AutoResizingAzureWarehouseDB",
            group: FeatureSwitchGroup.Experimental,
            description: "Auto resizing azure warehouse db.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch AvailableTagsQuery = new FeatureSwitch(
            name: "AvailableTagsQuery",
            group: FeatureSwitchGroup.Experimental,
            description: "Available tags query.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch BackgroundGarbageCollection = new FeatureSwitch(
            name: "BackgroundGarbageCollection",
            group: FeatureSwitchGroup.Experimental,
            description: "Background garbage collection.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// The two Bypass switches are separate instances with separate names. Turning one on does
        /// nothing to the other.
        /// </summary>
        public static readonly FeatureSwitch BypassEnableEditingSolutionCheck = new FeatureSwitch(
            name: "BypassEnableEditingSolutionCheck",
            group: FeatureSwitchGroup.Experimental,
            description: "Bypass enable editing solution check.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch BypassInternalUserCheck = new FeatureSwitch(
            name: "BypassInternalUserCheck",
            group: FeatureSwitchGroup.Experimental,
            description: "Bypass internal user check.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch CacheAzureADGroups = new FeatureSwitch(
            name: "CacheAzureADGroups",
            group: FeatureSwitchGroup.Experimental,
            description: "Cache azure adgroups.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// The two CalculatedMember switches sit together only because of the alphabetical order.
        /// </summary>
        public static readonly FeatureSwitch CalculatedMemberCalculationOrderFromSingleNumeric = new FeatureSwitch(
            name: "CalculatedMemberCalculationOrderFromSingleNumeric",
            group: FeatureSwitchGroup.Experimental,
            description: "Calculated member calculation order from single numeric.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch CalculatedMemberDynamicCaptions = new FeatureSwitch(
            name: "CalculatedMemberDynamicCaptions",
            group: FeatureSwitchGroup.Experimental,
            description: "Calculated member dynamic captions.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch CloneQueriesLikeXml = new FeatureSwitch(
            name: "CloneQueriesLikeXml",
            group: FeatureSwitchGroup.Experimental,
            description: "Clone queries like xml.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch CopilotFullLinksInChat = new FeatureSwitch(
            name: "CopilotFullLinksInChat",
            group: FeatureSwitchGroup.Experimental,
            description: "Copilot full links in chat.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch CountingConsumersAsDesigners = new FeatureSwitch(
            name: "CountingConsumersAsDesigners",
            group: FeatureSwitchGroup.Experimental,
            description: "Counting consumers as designers.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// DataLimitsManagement and DataLimitsModelProcessingTime are adjacent, but
        /// EnforceDataLimits sits further down. The order follows the full name, not the theme.
        /// </summary>
        public static readonly FeatureSwitch DataLimitsManagement = new FeatureSwitch(
            name: "DataLimitsManagement",
            group: FeatureSwitchGroup.Experimental,
            description: "Data limits management.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch DataLimitsModelProcessingTime = new FeatureSwitch(
            name: "DataLimitsModelProcessingTime",
            group: FeatureSwitchGroup.Experimental,
            description: "Data limits model processing time.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch DebugPhantom = new FeatureSwitch(
            name: "DebugPhantom",
            group: FeatureSwitchGroup.Experimental,
            description: "Debug phantom.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch DemoAccess = new FeatureSwitch(
            name: "DemoAccess",
            group: FeatureSwitchGroup.Experimental,
            description: "Demo access.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch DerivedFunctionDimensionality = new FeatureSwitch(
            name: "DerivedFunctionDimensionality",
            group: FeatureSwitchGroup.Experimental,
            description: "Derived function dimensionality.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// Words that begin with a capital are lower-cased in the description even when they are
        /// names: "Derived pelvazo named set dimensionality."
        /// </summary>
        public static readonly FeatureSwitch DerivedPelvazoNamedSetDimensionality = new FeatureSwitch(
            name: "DerivedPelvazoNamedSetDimensionality",
            group: FeatureSwitchGroup.Experimental,
            description: "Derived pelvazo named set dimensionality.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch EnableWampSharpDebugLogging = new FeatureSwitch(
            name: "EnableWampSharpDebugLogging",
            group: FeatureSwitchGroup.Experimental,
            description: "Enable wamp sharp debug logging.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// Belongs with the DataLimits switches in meaning but is placed by its own name under E.
        /// </summary>
        public static readonly FeatureSwitch EnforceDataLimits = new FeatureSwitch(
            name: "EnforceDataLimits",
            group: FeatureSwitchGroup.Experimental,
            description: "Enforce data limits.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch ErrorReport = new FeatureSwitch(
            name: "ErrorReport",
            group: FeatureSwitchGroup.Experimental,
            description: "Error report.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch FakeCloudMode = new FeatureSwitch(
            name: "FakeCloudMode",
            group: FeatureSwitchGroup.Experimental,
            description: "Fake cloud mode.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch HistoryConflicts = new FeatureSwitch(
            name: "HistoryConflicts",
            group: FeatureSwitchGroup.Experimental,
            description: "History conflicts.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// HttpClientFactory is described as "Http client factory.", split at each capital letter.
        /// </summary>
        public static readonly FeatureSwitch HttpClientFactory = new FeatureSwitch(
            name: "HttpClientFactory",
            group: FeatureSwitchGroup.Experimental,
            description: "Http client factory.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch InternalUserFeatureAccess = new FeatureSwitch(
            name: "InternalUserFeatureAccess",
            group: FeatureSwitchGroup.Experimental,
            description: "Internal user feature access.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch LessDrillThroughCloning = new FeatureSwitch(
            name: "LessDrillThroughCloning",
            group: FeatureSwitchGroup.Experimental,
            description: "Less drill through cloning.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch LicensedPublishingFeature = new FeatureSwitch(
            name: "LicensedPublishingFeature",
            group: FeatureSwitchGroup.Experimental,
            description: "Licensed publishing feature.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch LimitExportCells = new FeatureSwitch(
            name: "LimitExportCells",
            group: FeatureSwitchGroup.Experimental,
            description: "Limit export cells.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch LinkAttributes = new FeatureSwitch(
            name: "LinkAttributes",
            group: FeatureSwitchGroup.Experimental,
            description: "Link attributes.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch LocalNugetFeed = new FeatureSwitch(
            name: "LocalNugetFeed",
            group: FeatureSwitchGroup.Experimental,
            description: "Local nuget feed.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch LogHttpContextlessTranslations = new FeatureSwitch(
            name: "LogHttpContextlessTranslations",
            group: FeatureSwitchGroup.Experimental,
            description: "Log http contextless translations.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch MeasureGroupInDeployedCalcName = new FeatureSwitch(
            name: "MeasureGroupInDeployedCalcName",
            group: FeatureSwitchGroup.Experimental,
            description: "Measure group in deployed calc name.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch MicrosoftAppAuthentication = new FeatureSwitch(
            name: "MicrosoftAppAuthentication",
            group: FeatureSwitchGroup.Experimental,
            description: "Microsoft app authentication.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch NeverBlockAppDatabaseConnection = new FeatureSwitch(
            name: "NeverBlockAppDatabaseConnection",
            group: FeatureSwitchGroup.Experimental,
            description: "Never block app database connection.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// A trailing acronym is lower-cased as a whole: NewUI becomes "New ui."
        /// </summary>
        public static readonly FeatureSwitch NewUI = new FeatureSwitch(
            name: "NewUI",
            group: FeatureSwitchGroup.Experimental,
            description: "New ui.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// NoDefaultTimeHierarchy sorts after NewUI because ordinal order compares 'o' with 'e' at
        /// the second character.
        /// </summary>
        public static readonly FeatureSwitch NoDefaultTimeHierarchy = new FeatureSwitch(
            name: "NoDefaultTimeHierarchy",
            group: FeatureSwitchGroup.Experimental,
            description: "No default time hierarchy.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch NotifyLongRunningCubeQueries = new FeatureSwitch(
            name: "NotifyLongRunningCubeQueries",
            group: FeatureSwitchGroup.Experimental,
            description: "Notify long running cube queries.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// Distinct from OnDemandRefreshAnalyticsUI below. The names differ in word order as well
        /// as in the UI suffix, so each switch has its own override.
        /// </summary>
        public static readonly FeatureSwitch OnDemandAnalyticsRefresh = new FeatureSwitch(
            name: "OnDemandAnalyticsRefresh",
            group: FeatureSwitchGroup.Experimental,
            description: "On demand analytics refresh.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch OnDemandRefreshAnalyticsUI = new FeatureSwitch(
            name: "OnDemandRefreshAnalyticsUI",
            group: FeatureSwitchGroup.Experimental,
            description: "On demand refresh analytics ui.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch OptimizedCubeDefLoading = new FeatureSwitch(
            name: "OptimizedCubeDefLoading",
            group: FeatureSwitchGroup.Experimental,
            description: "Optimized cube def loading.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch PartnerAccess = new FeatureSwitch(
            name: "PartnerAccess",
            group: FeatureSwitchGroup.Experimental,
            description: "Partner access.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch PreviewDocs = new FeatureSwitch(
            name: "PreviewDocs",
            group: FeatureSwitchGroup.Experimental,
            description: "Preview docs.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch RedNegativeNumberFormatting = new FeatureSwitch(
            name: "RedNegativeNumberFormatting",
            group: FeatureSwitchGroup.Experimental,
            description: "Red negative number formatting.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch ReduceApplicationInsightsLogging = new FeatureSwitch(
            name: "ReduceApplicationInsightsLogging",
            group: FeatureSwitchGroup.Experimental,
            description: "Reduce application insights logging.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch RenderTaskLogsFromTechnicalProcessLogs = new FeatureSwitch(
            name: "RenderTaskLogsFromTechnicalProcessLogs",
            group: FeatureSwitchGroup.Experimental,
            description: "Render task logs from technical process logs.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch RestrictQueryTimeoutInCloud = new FeatureSwitch(
            name: "RestrictQueryTimeoutInCloud",
            group: FeatureSwitchGroup.Experimental,
            description: "Restrict query timeout in cloud.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch RetryOnOpenWampChannel = new FeatureSwitch(
            name: "RetryOnOpenWampChannel",
            group: FeatureSwitchGroup.Experimental,
            description: "Retry on open wamp channel.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch SectionsForNumberFormatting = new FeatureSwitch(
            name: "SectionsForNumberFormatting",
            group: FeatureSwitchGroup.Experimental,
            description: "Sections for number formatting.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch SimpleInjector = new FeatureSwitch(
            name: "SimpleInjector",
            group: FeatureSwitchGroup.Experimental,
            description: "Simple injector.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// Sso stays a single word in the description: "Sso using api user."
        /// </summary>
        public static readonly FeatureSwitch SsoUsingApiUser = new FeatureSwitch(
            name: "SsoUsingApiUser",
            group: FeatureSwitchGroup.Experimental,
            description: "Sso using api user.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch StoreResourceHistory = new FeatureSwitch(
            name: "StoreResourceHistory",
            group: FeatureSwitchGroup.Experimental,
            description: "Store resource history.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch TabularUserSecurity = new FeatureSwitch(
            name: "TabularUserSecurity",
            group: FeatureSwitchGroup.Experimental,
            description: "Tabular user security.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch TeamsAppSso = new FeatureSwitch(
            name: "TeamsAppSso",
            group: FeatureSwitchGroup.Experimental,
            description: "Teams app sso.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch TeamsBotNotifications = new FeatureSwitch(
            name: "TeamsBotNotifications",
            group: FeatureSwitchGroup.Experimental,
            description: "Teams bot notifications.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// The last switch in alphabetical order. A new name sorting after it would be added below,
        /// and any other name goes at its sorted place.
        /// </summary>
        public static readonly FeatureSwitch TranslationExportIgnoreScope = new FeatureSwitch(
            name: "TranslationExportIgnoreScope",
            group: FeatureSwitchGroup.Experimental,
            description: "Translation export ignore scope.",
            stage: FeatureSwitchStage.Experimental);
    }
}
