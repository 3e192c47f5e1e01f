namespace ObmeDor.UI.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ProcessScriptText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ProcessScriptText() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.ProcessScriptText", typeof(ProcessScriptText).Assembly);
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
        ///   Looks up a localized string similar to Before warehouse process upgrade warning.
        /// </summary>
        public static string BeforeWarehouseProcessUpgradeWarning {
            get {
                return ResourceManager.GetString("BeforeWarehouseProcessUpgradeWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database script.
        /// </summary>
        public static string DatabaseScript {
            get {
                return ResourceManager.GetString("DatabaseScript", resourceCulture);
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
        ///   Looks up a localized string similar to Pipelines modified by script.
        /// </summary>
        public static string PipelinesModifiedByScript {
            get {
                return ResourceManager.GetString("PipelinesModifiedByScript", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Process script.
        /// </summary>
        public static string ProcessScript {
            get {
                return ResourceManager.GetString("ProcessScript", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Script type.
        /// </summary>
        public static string ScriptType {
            get {
                return ResourceManager.GetString("ScriptType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scripts folder name.
        /// </summary>
        public static string ScriptsFolderName {
            get {
                return ResourceManager.GetString("ScriptsFolderName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show in log.
        /// </summary>
        public static string ShowInLog {
            get {
                return ResourceManager.GetString("ShowInLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uses pipelines.
        /// </summary>
        public static string UsesPipelines {
            get {
                return ResourceManager.GetString("UsesPipelines", resourceCulture);
            }
        }
    }
}
