namespace ObmeDor.UI.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class DataSourceText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DataSourceText() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.DataSourceText", typeof(DataSourceText).Assembly);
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
        ///   Looks up a localized string similar to Additional data sources.
        /// </summary>
        public static string AdditionalDataSources {
            get {
                return ResourceManager.GetString("AdditionalDataSources", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Code.
        /// </summary>
        public static string Code {
            get {
                return ResourceManager.GetString("Code", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection details.
        /// </summary>
        public static string ConnectionDetails {
            get {
                return ResourceManager.GetString("ConnectionDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data gateway.
        /// </summary>
        public static string DataGateway {
            get {
                return ResourceManager.GetString("DataGateway", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data gateway refresh status error: {0}.
        /// </summary>
        public static string DataGatewayRefreshStatusError {
            get {
                return ResourceManager.GetString("DataGatewayRefreshStatusError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data gateway none.
        /// </summary>
        public static string DataGateway_None {
            get {
                return ResourceManager.GetString("DataGateway_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source.
        /// </summary>
        public static string DataSource {
            get {
                return ResourceManager.GetString("DataSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source requires upgrade.
        /// </summary>
        public static string DataSourceRequiresUpgrade {
            get {
                return ResourceManager.GetString("DataSourceRequiresUpgrade", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source data gateway offline message.
        /// </summary>
        public static string DataSource_DataGatewayOfflineMessage {
            get {
                return ResourceManager.GetString("DataSource_DataGatewayOfflineMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detect data relationships.
        /// </summary>
        public static string DetectDataRelationships {
            get {
                return ResourceManager.GetString("DetectDataRelationships", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Additional sources.
        /// </summary>
        public static string Header_AdditionalSources {
            get {
                return ResourceManager.GetString("Header_AdditionalSources", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advanced settings.
        /// </summary>
        public static string Header_AdvancedSettings {
            get {
                return ResourceManager.GetString("Header_AdvancedSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview settings.
        /// </summary>
        public static string Header_PreviewSettings {
            get {
                return ResourceManager.GetString("Header_PreviewSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Process settings.
        /// </summary>
        public static string Header_ProcessSettings {
            get {
                return ResourceManager.GetString("Header_ProcessSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licensed data sources quota exceeded.
        /// </summary>
        public static string LicensedDataSourcesQuotaExceeded {
            get {
                return ResourceManager.GetString("LicensedDataSourcesQuotaExceeded", resourceCulture);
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
        ///   Looks up a localized string similar to Number of retries.
        /// </summary>
        public static string NumberOfRetries {
            get {
                return ResourceManager.GetString("NumberOfRetries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pipeline retries enabled.
        /// </summary>
        public static string PipelineRetriesEnabled {
            get {
                return ResourceManager.GetString("PipelineRetriesEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview settings number of preview rows.
        /// </summary>
        public static string PreviewSettings_NumberOfPreviewRows {
            get {
                return ResourceManager.GetString("PreviewSettings_NumberOfPreviewRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processor architecture.
        /// </summary>
        public static string ProcessorArchitecture {
            get {
                return ResourceManager.GetString("ProcessorArchitecture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile additional sources.
        /// </summary>
        public static string ProfileAdditionalSources {
            get {
                return ResourceManager.GetString("ProfileAdditionalSources", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test connection stopped by validation error.
        /// </summary>
        public static string TestConnectionStoppedByValidationError {
            get {
                return ResourceManager.GetString("TestConnectionStoppedByValidationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wait between pipeline retries.
        /// </summary>
        public static string WaitBetweenPipelineRetries {
            get {
                return ResourceManager.GetString("WaitBetweenPipelineRetries", resourceCulture);
            }
        }
    }
}
