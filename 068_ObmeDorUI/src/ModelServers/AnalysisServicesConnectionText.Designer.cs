namespace ObmeDor.UI.ModelServers {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AnalysisServicesConnectionText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AnalysisServicesConnectionText() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.UI.ModelServers.AnalysisServicesConnectionText", typeof(AnalysisServicesConnectionText).Assembly);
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
        ///   Looks up a localized string similar to Azure app key.
        /// </summary>
        public static string Azure_AppKey {
            get {
                return ResourceManager.GetString("Azure_AppKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Azure client id.
        /// </summary>
        public static string Azure_ClientId {
            get {
                return ResourceManager.GetString("Azure_ClientId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Azure tenant.
        /// </summary>
        public static string Azure_Tenant {
            get {
                return ResourceManager.GetString("Azure_Tenant", resourceCulture);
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
        ///   Looks up a localized string similar to Cache query.
        /// </summary>
        public static string Label_CacheQuery {
            get {
                return ResourceManager.GetString("Label_CacheQuery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default catalog.
        /// </summary>
        public static string Label_DefaultCatalog {
            get {
                return ResourceManager.GetString("Label_DefaultCatalog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hidden objects.
        /// </summary>
        public static string Label_HiddenObjects {
            get {
                return ResourceManager.GetString("Label_HiddenObjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max parallel.
        /// </summary>
        public static string Label_MaxParallel {
            get {
                return ResourceManager.GetString("Label_MaxParallel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server.
        /// </summary>
        public static string Label_Server {
            get {
                return ResourceManager.GetString("Label_Server", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timeout.
        /// </summary>
        public static string Label_Timeout {
            get {
                return ResourceManager.GetString("Label_Timeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify credentials domain user name label.
        /// </summary>
        public static string SpecifyCredentials_DomainUserNameLabel {
            get {
                return ResourceManager.GetString("SpecifyCredentials_DomainUserNameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify credentials password label.
        /// </summary>
        public static string SpecifyCredentials_PasswordLabel {
            get {
                return ResourceManager.GetString("SpecifyCredentials_PasswordLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify credentials run query as user.
        /// </summary>
        public static string SpecifyCredentials_RunQueryAsUser {
            get {
                return ResourceManager.GetString("SpecifyCredentials_RunQueryAsUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title analysis service connection.
        /// </summary>
        public static string Title_AnalysisServiceConnection {
            get {
                return ResourceManager.GetString("Title_AnalysisServiceConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title cube connection.
        /// </summary>
        public static string Title_CubeConnection {
            get {
                return ResourceManager.GetString("Title_CubeConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title cube options.
        /// </summary>
        public static string Title_CubeOptions {
            get {
                return ResourceManager.GetString("Title_CubeOptions", resourceCulture);
            }
        }
    }
}
