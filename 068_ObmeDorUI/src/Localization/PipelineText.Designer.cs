namespace ObmeDor.UI.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class PipelineText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PipelineText() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.PipelineText", typeof(PipelineText).Assembly);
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
        ///   Looks up a localized string similar to Aggregate template.
        /// </summary>
        public static string Aggregate_Template {
            get {
                return ResourceManager.GetString("Aggregate_Template", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All other tables: {0}.
        /// </summary>
        public static string AllOtherTables {
            get {
                return ResourceManager.GetString("AllOtherTables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source sql statement.
        /// </summary>
        public static string Caption_SourceSqlStatement {
            get {
                return ResourceManager.GetString("Caption_SourceSqlStatement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sql statement.
        /// </summary>
        public static string Caption_SqlStatement {
            get {
                return ResourceManager.GetString("Caption_SqlStatement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warehouse sql statement.
        /// </summary>
        public static string Caption_WarehouseSqlStatement {
            get {
                return ResourceManager.GetString("Caption_WarehouseSqlStatement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Columns heading.
        /// </summary>
        public static string Columns_Heading {
            get {
                return ResourceManager.GetString("Columns_Heading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Context editor analytics dimension.
        /// </summary>
        public static string ContextEditor_Analytics_Dimension {
            get {
                return ResourceManager.GetString("ContextEditor_Analytics_Dimension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Context editor analytics dimension lite mode.
        /// </summary>
        public static string ContextEditor_Analytics_Dimension_LiteMode {
            get {
                return ResourceManager.GetString("ContextEditor_Analytics_Dimension_LiteMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Context editor analytics for reporting.
        /// </summary>
        public static string ContextEditor_Analytics_ForReporting {
            get {
                return ResourceManager.GetString("ContextEditor_Analytics_ForReporting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Context editor analytics measure group.
        /// </summary>
        public static string ContextEditor_Analytics_MeasureGroup {
            get {
                return ResourceManager.GetString("ContextEditor_Analytics_MeasureGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Context editor analytics measure group add count measure.
        /// </summary>
        public static string ContextEditor_Analytics_MeasureGroup_AddCountMeasure {
            get {
                return ResourceManager.GetString("ContextEditor_Analytics_MeasureGroup_AddCountMeasure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Context editor analytics measure group count measure name.
        /// </summary>
        public static string ContextEditor_Analytics_MeasureGroup_CountMeasureName {
            get {
                return ResourceManager.GetString("ContextEditor_Analytics_MeasureGroup_CountMeasureName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Context editor analytics semantic layer.
        /// </summary>
        public static string ContextEditor_Analytics_SemanticLayer {
            get {
                return ResourceManager.GetString("ContextEditor_Analytics_SemanticLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Context editor database enforce uniqueness.
        /// </summary>
        public static string ContextEditor_Database_EnforceUniqueness {
            get {
                return ResourceManager.GetString("ContextEditor_Database_EnforceUniqueness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Context editor database should materialize synchronize deletes.
        /// </summary>
        public static string ContextEditor_Database_ShouldMaterialize_SynchronizeDeletes {
            get {
                return ResourceManager.GetString("ContextEditor_Database_ShouldMaterialize_SynchronizeDeletes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Context editor error config section heading.
        /// </summary>
        public static string ContextEditor_ErrorConfigSectionHeading {
            get {
                return ResourceManager.GetString("ContextEditor_ErrorConfigSectionHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dax column expression.
        /// </summary>
        public static string Dax_Column_Expression {
            get {
                return ResourceManager.GetString("Dax_Column_Expression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dax column format string.
        /// </summary>
        public static string Dax_Column_FormatString {
            get {
                return ResourceManager.GetString("Dax_Column_FormatString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dax heading.
        /// </summary>
        public static string Dax_Heading {
            get {
                return ResourceManager.GetString("Dax_Heading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detect global date filter column automatically.
        /// </summary>
        public static string DetectGlobalDateFilterColumnAutomatically {
            get {
                return ResourceManager.GetString("DetectGlobalDateFilterColumnAutomatically", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dimension type.
        /// </summary>
        public static string DimensionType {
            get {
                return ResourceManager.GetString("DimensionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enabled.
        /// </summary>
        public static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Global date filter.
        /// </summary>
        public static string GlobalDateFilter {
            get {
                return ResourceManager.GetString("GlobalDateFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Global date filter column.
        /// </summary>
        public static string GlobalDateFilterColumn {
            get {
                return ResourceManager.GetString("GlobalDateFilterColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hierarchies heading.
        /// </summary>
        public static string Hierarchies_Heading {
            get {
                return ResourceManager.GetString("Hierarchies_Heading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hierarchy force natural.
        /// </summary>
        public static string Hierarchy_ForceNatural {
            get {
                return ResourceManager.GetString("Hierarchy_ForceNatural", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indexes heading.
        /// </summary>
        public static string Indexes_Heading {
            get {
                return ResourceManager.GetString("Indexes_Heading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active data range.
        /// </summary>
        public static string Label_ActiveDataRange {
            get {
                return ResourceManager.GetString("Label_ActiveDataRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Caption column.
        /// </summary>
        public static string Label_CaptionColumn {
            get {
                return ResourceManager.GetString("Label_CaptionColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created date column.
        /// </summary>
        public static string Label_CreatedDateColumn {
            get {
                return ResourceManager.GetString("Label_CreatedDateColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable picklist.
        /// </summary>
        public static string Label_EnablePicklist {
            get {
                return ResourceManager.GetString("Label_EnablePicklist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to External lookup.
        /// </summary>
        public static string Label_ExternalLookup {
            get {
                return ResourceManager.GetString("Label_ExternalLookup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Has deletes.
        /// </summary>
        public static string Label_HasDeletes {
            get {
                return ResourceManager.GetString("Label_HasDeletes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modified date column.
        /// </summary>
        public static string Label_ModifiedDateColumn {
            get {
                return ResourceManager.GetString("Label_ModifiedDateColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loader additional tables.
        /// </summary>
        public static string Loader_AdditionalTables {
            get {
                return ResourceManager.GetString("Loader_AdditionalTables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loader capture source deletes.
        /// </summary>
        public static string Loader_CaptureSourceDeletes {
            get {
                return ResourceManager.GetString("Loader_CaptureSourceDeletes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loader data entry columns.
        /// </summary>
        public static string Loader_DataEntry_Columns {
            get {
                return ResourceManager.GetString("Loader_DataEntry_Columns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loader data entry data rows.
        /// </summary>
        public static string Loader_DataEntry_DataRows {
            get {
                return ResourceManager.GetString("Loader_DataEntry_DataRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loader data source heading.
        /// </summary>
        public static string Loader_DataSource_Heading {
            get {
                return ResourceManager.GetString("Loader_DataSource_Heading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loader date settings date format.
        /// </summary>
        public static string Loader_DateSettings_DateFormat {
            get {
                return ResourceManager.GetString("Loader_DateSettings_DateFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loader date settings first day.
        /// </summary>
        public static string Loader_DateSettings_FirstDay {
            get {
                return ResourceManager.GetString("Loader_DateSettings_FirstDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loader date settings last day.
        /// </summary>
        public static string Loader_DateSettings_LastDay {
            get {
                return ResourceManager.GetString("Loader_DateSettings_LastDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loader date settings last day relative.
        /// </summary>
        public static string Loader_DateSettings_LastDay_Relative {
            get {
                return ResourceManager.GetString("Loader_DateSettings_LastDay_Relative", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loader date settings last day year offset.
        /// </summary>
        public static string Loader_DateSettings_LastDay_YearOffset {
            get {
                return ResourceManager.GetString("Loader_DateSettings_LastDay_YearOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loader date settings years: {0}.
        /// </summary>
        public static string Loader_DateSettings_Years {
            get {
                return ResourceManager.GetString("Loader_DateSettings_Years", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loader include tables from matching additional data sources.
        /// </summary>
        public static string Loader_IncludeTablesFromMatchingAdditionalDataSources {
            get {
                return ResourceManager.GetString("Loader_IncludeTablesFromMatchingAdditionalDataSources", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loader no additional data sources with matching tables.
        /// </summary>
        public static string Loader_NoAdditionalDataSourcesWithMatchingTables {
            get {
                return ResourceManager.GetString("Loader_NoAdditionalDataSourcesWithMatchingTables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loader override data source incremental settings.
        /// </summary>
        public static string Loader_OverrideDataSourceIncrementalSettings {
            get {
                return ResourceManager.GetString("Loader_OverrideDataSourceIncrementalSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loader override data source settings.
        /// </summary>
        public static string Loader_OverrideDataSourceSettings {
            get {
                return ResourceManager.GetString("Loader_OverrideDataSourceSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loader partition first load.
        /// </summary>
        public static string Loader_PartitionFirstLoad {
            get {
                return ResourceManager.GetString("Loader_PartitionFirstLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loader primary table.
        /// </summary>
        public static string Loader_PrimaryTable {
            get {
                return ResourceManager.GetString("Loader_PrimaryTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loader source filter.
        /// </summary>
        public static string Loader_SourceFilter {
            get {
                return ResourceManager.GetString("Loader_SourceFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loader source pipeline.
        /// </summary>
        public static string Loader_SourcePipeline {
            get {
                return ResourceManager.GetString("Loader_SourcePipeline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loader tables.
        /// </summary>
        public static string Loader_Tables {
            get {
                return ResourceManager.GetString("Loader_Tables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Perform warehouse incremental load.
        /// </summary>
        public static string PerformWarehouseIncrementalLoad {
            get {
                return ResourceManager.GetString("PerformWarehouseIncrementalLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picklist caption same as key.
        /// </summary>
        public static string PicklistCaption_SameAsKey {
            get {
                return ResourceManager.GetString("PicklistCaption_SameAsKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pipeline name.
        /// </summary>
        public static string PipelineName {
            get {
                return ResourceManager.GetString("PipelineName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pipeline resource name.
        /// </summary>
        public static string PipelineResourceName {
            get {
                return ResourceManager.GetString("PipelineResourceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pipeline default data entry pipeline name.
        /// </summary>
        public static string Pipeline_DefaultDataEntryPipelineName {
            get {
                return ResourceManager.GetString("Pipeline_DefaultDataEntryPipelineName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pipeline default data source sql pipeline name.
        /// </summary>
        public static string Pipeline_DefaultDataSourceSqlPipelineName {
            get {
                return ResourceManager.GetString("Pipeline_DefaultDataSourceSqlPipelineName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pipeline default from pipeline name: {0}.
        /// </summary>
        public static string Pipeline_DefaultFromPipelineName {
            get {
                return ResourceManager.GetString("Pipeline_DefaultFromPipelineName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pipeline default warehouse sql pipeline name.
        /// </summary>
        public static string Pipeline_DefaultWarehouseSqlPipelineName {
            get {
                return ResourceManager.GetString("Pipeline_DefaultWarehouseSqlPipelineName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pipeline summary database options.
        /// </summary>
        public static string Pipeline_Summary_DatabaseOptions {
            get {
                return ResourceManager.GetString("Pipeline_Summary_DatabaseOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview error finalize pipeline: {0}, {1}, {2}.
        /// </summary>
        public static string PreviewError_FinalizePipeline {
            get {
                return ResourceManager.GetString("PreviewError_FinalizePipeline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview error loader: {0}, {1}.
        /// </summary>
        public static string PreviewError_Loader {
            get {
                return ResourceManager.GetString("PreviewError_Loader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview error loader pipeline: {0}, {1}, {2}.
        /// </summary>
        public static string PreviewError_LoaderPipeline {
            get {
                return ResourceManager.GetString("PreviewError_LoaderPipeline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview error script: {0}, {1}, {2}.
        /// </summary>
        public static string PreviewError_Script {
            get {
                return ResourceManager.GetString("PreviewError_Script", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview error step: {0}, {1}, {2}.
        /// </summary>
        public static string PreviewError_Step {
            get {
                return ResourceManager.GetString("PreviewError_Step", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview error step pipeline: {0}, {1}, {2}, {3}.
        /// </summary>
        public static string PreviewError_StepPipeline {
            get {
                return ResourceManager.GetString("PreviewError_StepPipeline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview error validation error.
        /// </summary>
        public static string PreviewError_ValidationError {
            get {
                return ResourceManager.GetString("PreviewError_ValidationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profiling error: {0}, {1}.
        /// </summary>
        public static string ProfilingError {
            get {
                return ResourceManager.GetString("ProfilingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profiling error column.
        /// </summary>
        public static string ProfilingError_Column {
            get {
                return ResourceManager.GetString("ProfilingError_Column", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profiling error loader: {0}, {1}.
        /// </summary>
        public static string ProfilingError_Loader {
            get {
                return ResourceManager.GetString("ProfilingError_Loader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profiling error loader pipeline: {0}, {1}, {2}.
        /// </summary>
        public static string ProfilingError_LoaderPipeline {
            get {
                return ResourceManager.GetString("ProfilingError_LoaderPipeline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profiling error pipeline: {0}, {1}.
        /// </summary>
        public static string ProfilingError_Pipeline {
            get {
                return ResourceManager.GetString("ProfilingError_Pipeline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profiling error script: {0}, {1}, {2}.
        /// </summary>
        public static string ProfilingError_Script {
            get {
                return ResourceManager.GetString("ProfilingError_Script", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profiling error step: {0}, {1}, {2}.
        /// </summary>
        public static string ProfilingError_Step {
            get {
                return ResourceManager.GetString("ProfilingError_Step", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profiling error step pipeline: {0}, {1}, {2}, {3}.
        /// </summary>
        public static string ProfilingError_StepPipeline {
            get {
                return ResourceManager.GetString("ProfilingError_StepPipeline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profiling error validation error.
        /// </summary>
        public static string ProfilingError_ValidationError {
            get {
                return ResourceManager.GetString("ProfilingError_ValidationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationships bridge pipeline.
        /// </summary>
        public static string Relationships_BridgePipeline {
            get {
                return ResourceManager.GetString("Relationships_BridgePipeline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationships dimension relationship.
        /// </summary>
        public static string Relationships_DimensionRelationship {
            get {
                return ResourceManager.GetString("Relationships_DimensionRelationship", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationships heading.
        /// </summary>
        public static string Relationships_Heading {
            get {
                return ResourceManager.GetString("Relationships_Heading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationships intermediate relationship.
        /// </summary>
        public static string Relationships_IntermediateRelationship {
            get {
                return ResourceManager.GetString("Relationships_IntermediateRelationship", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationships no column.
        /// </summary>
        public static string Relationships_NoColumn {
            get {
                return ResourceManager.GetString("Relationships_NoColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationships no pipeline selected.
        /// </summary>
        public static string Relationships_NoPipelineSelected {
            get {
                return ResourceManager.GetString("Relationships_NoPipelineSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationships not.
        /// </summary>
        public static string Relationships_Not {
            get {
                return ResourceManager.GetString("Relationships_Not", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationships relation to bridge.
        /// </summary>
        public static string Relationships_RelationToBridge {
            get {
                return ResourceManager.GetString("Relationships_RelationToBridge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schema primary key column tooltip.
        /// </summary>
        public static string Schema_Primary_Key_Column_Tooltip {
            get {
                return ResourceManager.GetString("Schema_Primary_Key_Column_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source heading.
        /// </summary>
        public static string Source_Heading {
            get {
                return ResourceManager.GetString("Source_Heading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Step add default name.
        /// </summary>
        public static string Step_Add_DefaultName {
            get {
                return ResourceManager.GetString("Step_Add_DefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Step kind.
        /// </summary>
        public static string Step_Kind {
            get {
                return ResourceManager.GetString("Step_Kind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Step schema column union.
        /// </summary>
        public static string Step_Schema_Column_Union {
            get {
                return ResourceManager.GetString("Step_Schema_Column_Union", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Step summary changed columns.
        /// </summary>
        public static string Step_Summary_ChangedColumns {
            get {
                return ResourceManager.GetString("Step_Summary_ChangedColumns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Step summary deleted columns.
        /// </summary>
        public static string Step_Summary_DeletedColumns {
            get {
                return ResourceManager.GetString("Step_Summary_DeletedColumns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Step summary new columns.
        /// </summary>
        public static string Step_Summary_NewColumns {
            get {
                return ResourceManager.GetString("Step_Summary_NewColumns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type warehouse: {0}.
        /// </summary>
        public static string Type_Warehouse {
            get {
                return ResourceManager.GetString("Type_Warehouse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Union with.
        /// </summary>
        public static string Union_With {
            get {
                return ResourceManager.GetString("Union_With", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown pipeline.
        /// </summary>
        public static string UnknownPipeline {
            get {
                return ResourceManager.GetString("UnknownPipeline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unpivot add default name.
        /// </summary>
        public static string Unpivot_Add_DefaultName {
            get {
                return ResourceManager.GetString("Unpivot_Add_DefaultName", resourceCulture);
            }
        }
    }
}
