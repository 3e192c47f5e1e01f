namespace ObmeDor.UI.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ModelServerText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ModelServerText() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.ModelServerText", typeof(ModelServerText).Assembly);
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
        ///   Looks up a localized string similar to Bulk copy batch size.
        /// </summary>
        public static string BulkCopyBatchSize {
            get {
                return ResourceManager.GetString("BulkCopyBatchSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not connect to byo azure sql server: {0}.
        /// </summary>
        public static string CouldNotConnectToByoAzureSqlServer {
            get {
                return ResourceManager.GetString("CouldNotConnectToByoAzureSqlServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not connect to provisioned azure sql server: {0}.
        /// </summary>
        public static string CouldNotConnectToProvisionedAzureSqlServer {
            get {
                return ResourceManager.GetString("CouldNotConnectToProvisionedAzureSqlServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not connect to provisioned ms sql server: {0}.
        /// </summary>
        public static string CouldNotConnectToProvisionedMsSqlServer {
            get {
                return ResourceManager.GetString("CouldNotConnectToProvisionedMsSqlServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cube server type legacy byo multi dimensional.
        /// </summary>
        public static string CubeServerType_Legacy_ByoMultiDimensional {
            get {
                return ResourceManager.GetString("CubeServerType_Legacy_ByoMultiDimensional", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cube server type legacy provisioned multi dimensional.
        /// </summary>
        public static string CubeServerType_Legacy_ProvisionedMultiDimensional {
            get {
                return ResourceManager.GetString("CubeServerType_Legacy_ProvisionedMultiDimensional", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Authentication.
        /// </summary>
        public static string Label_Authentication {
            get {
                return ResourceManager.GetString("Label_Authentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Override app authentication.
        /// </summary>
        public static string Label_OverrideAppAuthentication {
            get {
                return ResourceManager.GetString("Label_OverrideAppAuthentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Microsoft model server resource name.
        /// </summary>
        public static string MicrosoftModelServerResourceName {
            get {
                return ResourceManager.GetString("MicrosoftModelServerResourceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New organization resource name.
        /// </summary>
        public static string NewOrganizationResourceName {
            get {
                return ResourceManager.GetString("NewOrganizationResourceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password input caption.
        /// </summary>
        public static string Password_InputCaption {
            get {
                return ResourceManager.GetString("Password_InputCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server type.
        /// </summary>
        public static string ServerType {
            get {
                return ResourceManager.GetString("ServerType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server input caption.
        /// </summary>
        public static string Server_InputCaption {
            get {
                return ResourceManager.GetString("Server_InputCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tableau warehouse not accessible to tableau.
        /// </summary>
        public static string Tableau_WarehouseNotAccessibleToTableau {
            get {
                return ResourceManager.GetString("Tableau_WarehouseNotAccessibleToTableau", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User name input caption.
        /// </summary>
        public static string UserName_InputCaption {
            get {
                return ResourceManager.GetString("UserName_InputCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warehouse connection heading.
        /// </summary>
        public static string WarehouseConnection_Heading {
            get {
                return ResourceManager.GetString("WarehouseConnection_Heading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warehouse options heading.
        /// </summary>
        public static string WarehouseOptions_Heading {
            get {
                return ResourceManager.GetString("WarehouseOptions_Heading", resourceCulture);
            }
        }
    }
}
