namespace ObmeDor.UI.Copilot {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ModellerCopilotToolsText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ModellerCopilotToolsText() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.UI.Copilot.ModellerCopilotToolsText", typeof(ModellerCopilotToolsText).Assembly);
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
        ///   Looks up a localized string similar to Get data source details.
        /// </summary>
        public static string GetDataSourceDetails {
            get {
                return ResourceManager.GetString("GetDataSourceDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Get model role details.
        /// </summary>
        public static string GetModelRoleDetails {
            get {
                return ResourceManager.GetString("GetModelRoleDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Get model summary.
        /// </summary>
        public static string GetModelSummary {
            get {
                return ResourceManager.GetString("GetModelSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List data sources.
        /// </summary>
        public static string ListDataSources {
            get {
                return ResourceManager.GetString("ListDataSources", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List model roles.
        /// </summary>
        public static string ListModelRoles {
            get {
                return ResourceManager.GetString("ListModelRoles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool get model list.
        /// </summary>
        public static string Tool_GetModelList {
            get {
                return ResourceManager.GetString("Tool_GetModelList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool get pipelines.
        /// </summary>
        public static string Tool_GetPipelines {
            get {
                return ResourceManager.GetString("Tool_GetPipelines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool patch data source.
        /// </summary>
        public static string Tool_PatchDataSource {
            get {
                return ResourceManager.GetString("Tool_PatchDataSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool patch model configuration.
        /// </summary>
        public static string Tool_PatchModelConfiguration {
            get {
                return ResourceManager.GetString("Tool_PatchModelConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool patch model role.
        /// </summary>
        public static string Tool_PatchModelRole {
            get {
                return ResourceManager.GetString("Tool_PatchModelRole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool process model.
        /// </summary>
        public static string Tool_ProcessModel {
            get {
                return ResourceManager.GetString("Tool_ProcessModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool validate model.
        /// </summary>
        public static string Tool_ValidateModel {
            get {
                return ResourceManager.GetString("Tool_ValidateModel", resourceCulture);
            }
        }
    }
}
