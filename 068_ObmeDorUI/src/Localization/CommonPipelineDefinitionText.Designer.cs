namespace ObmeDor.UI.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class CommonPipelineDefinitionText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CommonPipelineDefinitionText() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.CommonPipelineDefinitionText", typeof(CommonPipelineDefinitionText).Assembly);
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
        ///   Looks up a localized string similar to Column data type caption.
        /// </summary>
        public static string ColumnDataType_Caption {
            get {
                return ResourceManager.GetString("ColumnDataType_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Column database name caption.
        /// </summary>
        public static string ColumnDatabaseName_Caption {
            get {
                return ResourceManager.GetString("ColumnDatabaseName_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Column description caption.
        /// </summary>
        public static string ColumnDescription_Caption {
            get {
                return ResourceManager.GetString("ColumnDescription_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Column optional caption.
        /// </summary>
        public static string ColumnOptional_Caption {
            get {
                return ResourceManager.GetString("ColumnOptional_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Columns header.
        /// </summary>
        public static string ColumnsHeader {
            get {
                return ResourceManager.GetString("ColumnsHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Common pipeline definition resource name.
        /// </summary>
        public static string CommonPipelineDefinitionResourceName {
            get {
                return ResourceManager.GetString("CommonPipelineDefinitionResourceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table name caption.
        /// </summary>
        public static string TableName_Caption {
            get {
                return ResourceManager.GetString("TableName_Caption", resourceCulture);
            }
        }
    }
}
