namespace ObmeDor.UI.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ModellerText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ModellerText() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.ModellerText", typeof(ModellerText).Assembly);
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
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copilot modeller resource not open error.
        /// </summary>
        public static string CopilotModellerResourceNotOpenError {
            get {
                return ResourceManager.GetString("CopilotModellerResourceNotOpenError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source not licensed message.
        /// </summary>
        public static string DataSourceNotLicensed_Message {
            get {
                return ResourceManager.GetString("DataSourceNotLicensed_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database database name.
        /// </summary>
        public static string Database_DatabaseName {
            get {
                return ResourceManager.GetString("Database_DatabaseName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database physical name.
        /// </summary>
        public static string Database_PhysicalName {
            get {
                return ResourceManager.GetString("Database_PhysicalName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database pipeline materialization mode.
        /// </summary>
        public static string Database_PipelineMaterializationMode {
            get {
                return ResourceManager.GetString("Database_PipelineMaterializationMode", resourceCulture);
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
        ///   Looks up a localized string similar to Email log file truncated.
        /// </summary>
        public static string Email_LogFileTruncated {
            get {
                return ResourceManager.GetString("Email_LogFileTruncated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Empty placeholder text.
        /// </summary>
        public static string EmptyPlaceholderText {
            get {
                return ResourceManager.GetString("EmptyPlaceholderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incremental load default incremental type.
        /// </summary>
        public static string IncrementalLoad_DefaultIncrementalType {
            get {
                return ResourceManager.GetString("IncrementalLoad_DefaultIncrementalType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incremental load quick incremental type.
        /// </summary>
        public static string IncrementalLoad_QuickIncrementalType {
            get {
                return ResourceManager.GetString("IncrementalLoad_QuickIncrementalType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incremental source load type.
        /// </summary>
        public static string IncrementalSourceLoadType {
            get {
                return ResourceManager.GetString("IncrementalSourceLoadType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No permission to modify solution.
        /// </summary>
        public static string NoPermissionToModifySolution {
            get {
                return ResourceManager.GetString("NoPermissionToModifySolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Partition configuration active partitions.
        /// </summary>
        public static string PartitionConfiguration_ActivePartitions {
            get {
                return ResourceManager.GetString("PartitionConfiguration_ActivePartitions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Partition configuration partition column.
        /// </summary>
        public static string PartitionConfiguration_PartitionColumn {
            get {
                return ResourceManager.GetString("PartitionConfiguration_PartitionColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Partition configuration partition period.
        /// </summary>
        public static string PartitionConfiguration_PartitionPeriod {
            get {
                return ResourceManager.GetString("PartitionConfiguration_PartitionPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Partition configuration partition size.
        /// </summary>
        public static string PartitionConfiguration_PartitionSize {
            get {
                return ResourceManager.GetString("PartitionConfiguration_PartitionSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Partition configuration start of year.
        /// </summary>
        public static string PartitionConfiguration_StartOfYear {
            get {
                return ResourceManager.GetString("PartitionConfiguration_StartOfYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picklist section heading.
        /// </summary>
        public static string Picklist_SectionHeading {
            get {
                return ResourceManager.GetString("Picklist_SectionHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview duplicate columns error: {0}.
        /// </summary>
        public static string PreviewDuplicateColumnsError {
            get {
                return ResourceManager.GetString("PreviewDuplicateColumnsError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview error: {0}, {1}.
        /// </summary>
        public static string PreviewError {
            get {
                return ResourceManager.GetString("PreviewError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reporting design.
        /// </summary>
        public static string ReportingDesign {
            get {
                return ResourceManager.GetString("ReportingDesign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SQL statement.
        /// </summary>
        public static string SQLStatement {
            get {
                return ResourceManager.GetString("SQLStatement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Semantic layer design.
        /// </summary>
        public static string SemanticLayerDesign {
            get {
                return ResourceManager.GetString("SemanticLayerDesign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source incremental load heading.
        /// </summary>
        public static string SourceIncrementalLoad_Heading {
            get {
                return ResourceManager.GetString("SourceIncrementalLoad_Heading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specified.
        /// </summary>
        public static string Specified {
            get {
                return ResourceManager.GetString("Specified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tags.
        /// </summary>
        public static string Tags {
            get {
                return ResourceManager.GetString("Tags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timestamp incremental load settings column name.
        /// </summary>
        public static string TimestampIncrementalLoadSettings_ColumnName {
            get {
                return ResourceManager.GetString("TimestampIncrementalLoadSettings_ColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timestamp incremental load settings comparison operator.
        /// </summary>
        public static string TimestampIncrementalLoadSettings_ComparisonOperator {
            get {
                return ResourceManager.GetString("TimestampIncrementalLoadSettings_ComparisonOperator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timestamp incremental load settings last value expression.
        /// </summary>
        public static string TimestampIncrementalLoadSettings_LastValueExpression {
            get {
                return ResourceManager.GetString("TimestampIncrementalLoadSettings_LastValueExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type data source: {0}.
        /// </summary>
        public static string Type_DataSource {
            get {
                return ResourceManager.GetString("Type_DataSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type unexpected: {0}.
        /// </summary>
        public static string Type_Unexpected {
            get {
                return ResourceManager.GetString("Type_Unexpected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uses database scripts.
        /// </summary>
        public static string UsesDatabaseScripts {
            get {
                return ResourceManager.GetString("UsesDatabaseScripts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warehouse and cube incremental load heading.
        /// </summary>
        public static string WarehouseAndCubeIncrementalLoad_Heading {
            get {
                return ResourceManager.GetString("WarehouseAndCubeIncrementalLoad_Heading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warehouse and tabular model incremental load heading.
        /// </summary>
        public static string WarehouseAndTabularModelIncrementalLoad_Heading {
            get {
                return ResourceManager.GetString("WarehouseAndTabularModelIncrementalLoad_Heading", resourceCulture);
            }
        }
    }
}
