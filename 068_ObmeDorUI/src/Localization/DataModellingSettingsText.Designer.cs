namespace ObmeDor.UI.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class DataModellingSettingsText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DataModellingSettingsText() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.DataModellingSettingsText", typeof(DataModellingSettingsText).Assembly);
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
        ///   Looks up a localized string similar to Azure analysis services id caption.
        /// </summary>
        public static string AzureAnalysisServicesIdCaption {
            get {
                return ResourceManager.GetString("AzureAnalysisServicesIdCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Azure analysis services id description.
        /// </summary>
        public static string AzureAnalysisServicesIdDescription {
            get {
                return ResourceManager.GetString("AzureAnalysisServicesIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Azure analysis services secret caption.
        /// </summary>
        public static string AzureAnalysisServicesSecretCaption {
            get {
                return ResourceManager.GetString("AzureAnalysisServicesSecretCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Azure analysis services secret description.
        /// </summary>
        public static string AzureAnalysisServicesSecretDescription {
            get {
                return ResourceManager.GetString("AzureAnalysisServicesSecretDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Azure sql application id caption.
        /// </summary>
        public static string AzureSqlApplicationIdCaption {
            get {
                return ResourceManager.GetString("AzureSqlApplicationIdCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Azure sql application id description.
        /// </summary>
        public static string AzureSqlApplicationIdDescription {
            get {
                return ResourceManager.GetString("AzureSqlApplicationIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Azure sql application secret caption.
        /// </summary>
        public static string AzureSqlApplicationSecretCaption {
            get {
                return ResourceManager.GetString("AzureSqlApplicationSecretCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Azure sql application secret description.
        /// </summary>
        public static string AzureSqlApplicationSecretDescription {
            get {
                return ResourceManager.GetString("AzureSqlApplicationSecretDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data modelling.
        /// </summary>
        public static string DataModelling {
            get {
                return ResourceManager.GetString("DataModelling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source batch size caption.
        /// </summary>
        public static string DataSourceBatchSizeCaption {
            get {
                return ResourceManager.GetString("DataSourceBatchSizeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source batch size description.
        /// </summary>
        public static string DataSourceBatchSizeDescription {
            get {
                return ResourceManager.GetString("DataSourceBatchSizeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source batch size in megabytes caption.
        /// </summary>
        public static string DataSourceBatchSizeInMegabytesCaption {
            get {
                return ResourceManager.GetString("DataSourceBatchSizeInMegabytesCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source batch size in megabytes description.
        /// </summary>
        public static string DataSourceBatchSizeInMegabytesDescription {
            get {
                return ResourceManager.GetString("DataSourceBatchSizeInMegabytesDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source compression type caption.
        /// </summary>
        public static string DataSourceCompressionTypeCaption {
            get {
                return ResourceManager.GetString("DataSourceCompressionTypeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source compression type description.
        /// </summary>
        public static string DataSourceCompressionTypeDescription {
            get {
                return ResourceManager.GetString("DataSourceCompressionTypeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source idle timeout caption.
        /// </summary>
        public static string DataSourceIdleTimeoutCaption {
            get {
                return ResourceManager.GetString("DataSourceIdleTimeoutCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source idle timeout description.
        /// </summary>
        public static string DataSourceIdleTimeoutDescription {
            get {
                return ResourceManager.GetString("DataSourceIdleTimeoutDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source max pool size caption.
        /// </summary>
        public static string DataSourceMaxPoolSizeCaption {
            get {
                return ResourceManager.GetString("DataSourceMaxPoolSizeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source max pool size description.
        /// </summary>
        public static string DataSourceMaxPoolSizeDescription {
            get {
                return ResourceManager.GetString("DataSourceMaxPoolSizeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source process timeout caption.
        /// </summary>
        public static string DataSourceProcessTimeoutCaption {
            get {
                return ResourceManager.GetString("DataSourceProcessTimeoutCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source process timeout description.
        /// </summary>
        public static string DataSourceProcessTimeoutDescription {
            get {
                return ResourceManager.GetString("DataSourceProcessTimeoutDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source read per thread per second caption.
        /// </summary>
        public static string DataSourceReadPerThreadPerSecondCaption {
            get {
                return ResourceManager.GetString("DataSourceReadPerThreadPerSecondCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source read per thread per second description.
        /// </summary>
        public static string DataSourceReadPerThreadPerSecondDescription {
            get {
                return ResourceManager.GetString("DataSourceReadPerThreadPerSecondDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source read size rate limit caption.
        /// </summary>
        public static string DataSourceReadSizeRateLimitCaption {
            get {
                return ResourceManager.GetString("DataSourceReadSizeRateLimitCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source read size rate limit description.
        /// </summary>
        public static string DataSourceReadSizeRateLimitDescription {
            get {
                return ResourceManager.GetString("DataSourceReadSizeRateLimitDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to O data page size caption.
        /// </summary>
        public static string ODataPageSizeCaption {
            get {
                return ResourceManager.GetString("ODataPageSizeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to O data page size description.
        /// </summary>
        public static string ODataPageSizeDescription {
            get {
                return ResourceManager.GetString("ODataPageSizeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to O data query timeout seconds caption.
        /// </summary>
        public static string ODataQueryTimeoutSecondsCaption {
            get {
                return ResourceManager.GetString("ODataQueryTimeoutSecondsCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to O data query timeout seconds description.
        /// </summary>
        public static string ODataQueryTimeoutSecondsDescription {
            get {
                return ResourceManager.GetString("ODataQueryTimeoutSecondsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picklist refresh timeout caption.
        /// </summary>
        public static string PicklistRefreshTimeoutCaption {
            get {
                return ResourceManager.GetString("PicklistRefreshTimeoutCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picklist refresh timeout description.
        /// </summary>
        public static string PicklistRefreshTimeoutDescription {
            get {
                return ResourceManager.GetString("PicklistRefreshTimeoutDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power bi application id caption.
        /// </summary>
        public static string PowerBiApplicationIdCaption {
            get {
                return ResourceManager.GetString("PowerBiApplicationIdCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power bi application id description.
        /// </summary>
        public static string PowerBiApplicationIdDescription {
            get {
                return ResourceManager.GetString("PowerBiApplicationIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power bi application secret caption.
        /// </summary>
        public static string PowerBiApplicationSecretCaption {
            get {
                return ResourceManager.GetString("PowerBiApplicationSecretCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power bi application secret description.
        /// </summary>
        public static string PowerBiApplicationSecretDescription {
            get {
                return ResourceManager.GetString("PowerBiApplicationSecretDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview data source sample size caption.
        /// </summary>
        public static string PreviewDataSourceSampleSizeCaption {
            get {
                return ResourceManager.GetString("PreviewDataSourceSampleSizeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview data source sample size description.
        /// </summary>
        public static string PreviewDataSourceSampleSizeDescription {
            get {
                return ResourceManager.GetString("PreviewDataSourceSampleSizeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unsupported interactive auth server: {0}.
        /// </summary>
        public static string UnsupportedInteractiveAuthServer {
            get {
                return ResourceManager.GetString("UnsupportedInteractiveAuthServer", resourceCulture);
            }
        }
    }
}
