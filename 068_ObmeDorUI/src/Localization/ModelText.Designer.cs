namespace ObmeDor.UI.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ModelText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ModelText() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.ModelText", typeof(ModelText).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot save into warehouse only model resource.
        /// </summary>
        public static string CannotSaveIntoWarehouseOnlyModelResource {
            get {
                return ResourceManager.GetString("CannotSaveIntoWarehouseOnlyModelResource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Common data definitions folder name.
        /// </summary>
        public static string CommonDataDefinitionsFolderName {
            get {
                return ResourceManager.GetString("CommonDataDefinitionsFolderName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Common pipeline definitions.
        /// </summary>
        public static string CommonPipelineDefinitions {
            get {
                return ResourceManager.GetString("CommonPipelineDefinitions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compatibility mode.
        /// </summary>
        public static string CompatibilityMode {
            get {
                return ResourceManager.GetString("CompatibilityMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data sources.
        /// </summary>
        public static string DataSources {
            get {
                return ResourceManager.GetString("DataSources", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database scripts.
        /// </summary>
        public static string DatabaseScripts {
            get {
                return ResourceManager.GetString("DatabaseScripts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default language.
        /// </summary>
        public static string DefaultLanguage {
            get {
                return ResourceManager.GetString("DefaultLanguage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dependent object data script: {0}, {1}.
        /// </summary>
        public static string DependentObject_DataScript {
            get {
                return ResourceManager.GetString("DependentObject_DataScript", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dependent object data source: {0}.
        /// </summary>
        public static string DependentObject_DataSource {
            get {
                return ResourceManager.GetString("DependentObject_DataSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dependent object lookup: {0}, {1}, {2}.
        /// </summary>
        public static string DependentObject_Lookup {
            get {
                return ResourceManager.GetString("DependentObject_Lookup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dependent object many to many relationship: {0}, {1}.
        /// </summary>
        public static string DependentObject_ManyToManyRelationship {
            get {
                return ResourceManager.GetString("DependentObject_ManyToManyRelationship", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dependent object pipeline: {0}.
        /// </summary>
        public static string DependentObject_Pipeline {
            get {
                return ResourceManager.GetString("DependentObject_Pipeline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dependent object reference relationship: {0}, {1}.
        /// </summary>
        public static string DependentObject_ReferenceRelationship {
            get {
                return ResourceManager.GetString("DependentObject_ReferenceRelationship", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dependent object relationship: {0}, {1}.
        /// </summary>
        public static string DependentObject_Relationship {
            get {
                return ResourceManager.GetString("DependentObject_Relationship", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dependent object union: {0}, {1}.
        /// </summary>
        public static string DependentObject_Union {
            get {
                return ResourceManager.GetString("DependentObject_Union", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deploy calculations.
        /// </summary>
        public static string DeployCalculations {
            get {
                return ResourceManager.GetString("DeployCalculations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deploy to cube not supported for cube server: {0}.
        /// </summary>
        public static string DeployToCubeNotSupportedForCubeServer {
            get {
                return ResourceManager.GetString("DeployToCubeNotSupportedForCubeServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deployment type.
        /// </summary>
        public static string DeploymentType {
            get {
                return ResourceManager.GetString("DeploymentType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error no permission to enable solution editing.
        /// </summary>
        public static string Error_NoPermissionToEnableSolutionEditing {
            get {
                return ResourceManager.GetString("Error_NoPermissionToEnableSolutionEditing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last published: {0}.
        /// </summary>
        public static string LastPublished {
            get {
                return ResourceManager.GetString("LastPublished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last published by: {0}.
        /// </summary>
        public static string LastPublishedBy {
            get {
                return ResourceManager.GetString("LastPublishedBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max parallel materialize result.
        /// </summary>
        public static string MaxParallelMaterializeResult {
            get {
                return ResourceManager.GetString("MaxParallelMaterializeResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max parallel materialize source.
        /// </summary>
        public static string MaxParallelMaterializeSource {
            get {
                return ResourceManager.GetString("MaxParallelMaterializeSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure naming.
        /// </summary>
        public static string MeasureNaming {
            get {
                return ResourceManager.GetString("MeasureNaming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure naming default.
        /// </summary>
        public static string MeasureNaming_Default {
            get {
                return ResourceManager.GetString("MeasureNaming_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure naming legacy.
        /// </summary>
        public static string MeasureNaming_Legacy {
            get {
                return ResourceManager.GetString("MeasureNaming_Legacy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model.
        /// </summary>
        public static string Model {
            get {
                return ResourceManager.GetString("Model", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model resource not found or deleted.
        /// </summary>
        public static string ModelResourceNotFoundOrDeleted {
            get {
                return ResourceManager.GetString("ModelResourceNotFoundOrDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model resource default name.
        /// </summary>
        public static string ModelResource_DefaultName {
            get {
                return ResourceManager.GetString("ModelResource_DefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model role.
        /// </summary>
        public static string ModelRole {
            get {
                return ResourceManager.GetString("ModelRole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modules.
        /// </summary>
        public static string Modules {
            get {
                return ResourceManager.GetString("Modules", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modules table column dimension browser.
        /// </summary>
        public static string ModulesTableColumn_DimensionBrowser {
            get {
                return ResourceManager.GetString("ModulesTableColumn_DimensionBrowser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modules table column solution deployment.
        /// </summary>
        public static string ModulesTableColumn_SolutionDeployment {
            get {
                return ResourceManager.GetString("ModulesTableColumn_SolutionDeployment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to O data enabled summary.
        /// </summary>
        public static string ODataEnabled_Summary {
            get {
                return ResourceManager.GetString("ODataEnabled_Summary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optimized for warehouse reporting.
        /// </summary>
        public static string OptimizedForWarehouseReporting {
            get {
                return ResourceManager.GetString("OptimizedForWarehouseReporting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Options.
        /// </summary>
        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pipelines.
        /// </summary>
        public static string Pipelines {
            get {
                return ResourceManager.GetString("Pipelines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Process configuration default name.
        /// </summary>
        public static string ProcessConfiguration_DefaultName {
            get {
                return ResourceManager.GetString("ProcessConfiguration_DefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Process configurations.
        /// </summary>
        public static string ProcessConfigurations {
            get {
                return ResourceManager.GetString("ProcessConfigurations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile from processed data if available.
        /// </summary>
        public static string ProfileFromProcessedDataIfAvailable {
            get {
                return ResourceManager.GetString("ProfileFromProcessedDataIfAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profiling section heading.
        /// </summary>
        public static string Profiling_SectionHeading {
            get {
                return ResourceManager.GetString("Profiling_SectionHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Published model.
        /// </summary>
        public static string PublishedModel {
            get {
                return ResourceManager.GetString("PublishedModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reporting calculations.
        /// </summary>
        public static string ReportingCalculations {
            get {
                return ResourceManager.GetString("ReportingCalculations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reporting calculations invalid references error.
        /// </summary>
        public static string ReportingCalculations_InvalidReferencesError {
            get {
                return ResourceManager.GetString("ReportingCalculations_InvalidReferencesError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Roles.
        /// </summary>
        public static string Roles {
            get {
                return ResourceManager.GetString("Roles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schedule.
        /// </summary>
        public static string Schedule {
            get {
                return ResourceManager.GetString("Schedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schedule days.
        /// </summary>
        public static string Schedule_Days {
            get {
                return ResourceManager.GetString("Schedule_Days", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schedule email on.
        /// </summary>
        public static string Schedule_EmailOn {
            get {
                return ResourceManager.GetString("Schedule_EmailOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schedule end time.
        /// </summary>
        public static string Schedule_EndTime {
            get {
                return ResourceManager.GetString("Schedule_EndTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schedule interval.
        /// </summary>
        public static string Schedule_Interval {
            get {
                return ResourceManager.GetString("Schedule_Interval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schedule run time.
        /// </summary>
        public static string Schedule_RunTime {
            get {
                return ResourceManager.GetString("Schedule_RunTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schedule start time.
        /// </summary>
        public static string Schedule_StartTime {
            get {
                return ResourceManager.GetString("Schedule_StartTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schedule time zone.
        /// </summary>
        public static string Schedule_TimeZone {
            get {
                return ResourceManager.GetString("Schedule_TimeZone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Skip offline data sources when processing.
        /// </summary>
        public static string SkipOfflineDataSourcesWhenProcessing {
            get {
                return ResourceManager.GetString("SkipOfflineDataSourcesWhenProcessing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source time zone.
        /// </summary>
        public static string SourceTimeZone {
            get {
                return ResourceManager.GetString("SourceTimeZone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tableau server not available.
        /// </summary>
        public static string TableauServerNotAvailable {
            get {
                return ResourceManager.GetString("TableauServerNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time zone.
        /// </summary>
        public static string TimeZone {
            get {
                return ResourceManager.GetString("TimeZone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trigger text api process with user: {0}.
        /// </summary>
        public static string TriggerText_ApiProcessWithUser {
            get {
                return ResourceManager.GetString("TriggerText_ApiProcessWithUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trigger text by client tools.
        /// </summary>
        public static string TriggerText_ByClientTools {
            get {
                return ResourceManager.GetString("TriggerText_ByClientTools", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trigger text by client tools with configuration: {0}.
        /// </summary>
        public static string TriggerText_ByClientToolsWithConfiguration {
            get {
                return ResourceManager.GetString("TriggerText_ByClientToolsWithConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trigger text manual process: {0}.
        /// </summary>
        public static string TriggerText_ManualProcess {
            get {
                return ResourceManager.GetString("TriggerText_ManualProcess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trigger text manual process configuration: {0}, {1}.
        /// </summary>
        public static string TriggerText_ManualProcessConfiguration {
            get {
                return ResourceManager.GetString("TriggerText_ManualProcessConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trigger text by support.
        /// </summary>
        public static string TriggerText_BySupport {
            get {
                return ResourceManager.GetString("TriggerText_BySupport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trigger text by support with configuration: {0}.
        /// </summary>
        public static string TriggerText_BySupportWithConfiguration {
            get {
                return ResourceManager.GetString("TriggerText_BySupportWithConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trigger text scheduled process: {0}.
        /// </summary>
        public static string TriggerText_ScheduledProcess {
            get {
                return ResourceManager.GetString("TriggerText_ScheduledProcess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use model time zone.
        /// </summary>
        public static string UseModelTimeZone {
            get {
                return ResourceManager.GetString("UseModelTimeZone", resourceCulture);
            }
        }
    }
}
