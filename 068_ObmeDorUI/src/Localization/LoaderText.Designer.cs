namespace ObmeDor.UI.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class LoaderText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LoaderText() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.LoaderText", typeof(LoaderText).Assembly);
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
        ///   Looks up a localized string similar to Data entry.
        /// </summary>
        public static string DataEntry {
            get {
                return ResourceManager.GetString("DataEntry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date settings.
        /// </summary>
        public static string DateSettings {
            get {
                return ResourceManager.GetString("DateSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From pipeline.
        /// </summary>
        public static string FromPipeline {
            get {
                return ResourceManager.GetString("FromPipeline", resourceCulture);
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
        ///   Looks up a localized string similar to Source sql.
        /// </summary>
        public static string SourceSql {
            get {
                return ResourceManager.GetString("SourceSql", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source table.
        /// </summary>
        public static string SourceTable {
            get {
                return ResourceManager.GetString("SourceTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sql.
        /// </summary>
        public static string Sql {
            get {
                return ResourceManager.GetString("Sql", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warehouse sql.
        /// </summary>
        public static string WarehouseSql {
            get {
                return ResourceManager.GetString("WarehouseSql", resourceCulture);
            }
        }
    }
}
