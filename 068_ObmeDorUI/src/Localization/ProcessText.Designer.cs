namespace ObmeDor.UI.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ProcessText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ProcessText() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.ProcessText", typeof(ProcessText).Assembly);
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
        ///   Looks up a localized string similar to Backup cube.
        /// </summary>
        public static string BackupCube {
            get {
                return ResourceManager.GetString("BackupCube", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancelled.
        /// </summary>
        public static string Cancelled {
            get {
                return ResourceManager.GetString("Cancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancelled message: {0}.
        /// </summary>
        public static string CancelledMessage {
            get {
                return ResourceManager.GetString("CancelledMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exclude dependencies.
        /// </summary>
        public static string ExcludeDependencies {
            get {
                return ResourceManager.GetString("ExcludeDependencies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed.
        /// </summary>
        public static string Failed {
            get {
                return ResourceManager.GetString("Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed message: {0}.
        /// </summary>
        public static string FailedMessage {
            get {
                return ResourceManager.GetString("FailedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Full refresh.
        /// </summary>
        public static string FullRefresh {
            get {
                return ResourceManager.GetString("FullRefresh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Materialize pipelines.
        /// </summary>
        public static string MaterializePipelines {
            get {
                return ResourceManager.GetString("MaterializePipelines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Migrate source data.
        /// </summary>
        public static string MigrateSourceData {
            get {
                return ResourceManager.GetString("MigrateSourceData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No cube.
        /// </summary>
        public static string NoCube {
            get {
                return ResourceManager.GetString("NoCube", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No pipeline materialization.
        /// </summary>
        public static string NoPipelineMaterialization {
            get {
                return ResourceManager.GetString("NoPipelineMaterialization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No warehouse.
        /// </summary>
        public static string NoWarehouse {
            get {
                return ResourceManager.GetString("NoWarehouse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One data source.
        /// </summary>
        public static string OneDataSource {
            get {
                return ResourceManager.GetString("OneDataSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One database script.
        /// </summary>
        public static string OneDatabaseScript {
            get {
                return ResourceManager.GetString("OneDatabaseScript", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One pipeline.
        /// </summary>
        public static string OnePipeline {
            get {
                return ResourceManager.GetString("OnePipeline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Process cube offline.
        /// </summary>
        public static string ProcessCubeOffline {
            get {
                return ResourceManager.GetString("ProcessCubeOffline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quick incremental.
        /// </summary>
        public static string QuickIncremental {
            get {
                return ResourceManager.GetString("QuickIncremental", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Skip previously migrated pipelines.
        /// </summary>
        public static string SkipPreviouslyMigratedPipelines {
            get {
                return ResourceManager.GetString("SkipPreviouslyMigratedPipelines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Succeeded.
        /// </summary>
        public static string Succeeded {
            get {
                return ResourceManager.GetString("Succeeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Succeeded message: {0}.
        /// </summary>
        public static string SucceededMessage {
            get {
                return ResourceManager.GetString("SucceededMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use staged data.
        /// </summary>
        public static string UseStagedData {
            get {
                return ResourceManager.GetString("UseStagedData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warehouse maintenance.
        /// </summary>
        public static string WarehouseMaintenance {
            get {
                return ResourceManager.GetString("WarehouseMaintenance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X data sources: {0}.
        /// </summary>
        public static string XDataSources {
            get {
                return ResourceManager.GetString("XDataSources", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X database scripts: {0}.
        /// </summary>
        public static string XDatabaseScripts {
            get {
                return ResourceManager.GetString("XDatabaseScripts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X pipelines: {0}.
        /// </summary>
        public static string XPipelines {
            get {
                return ResourceManager.GetString("XPipelines", resourceCulture);
            }
        }
    }
}
