// Text class for AnalysisServicesConnectionText.resx: one property a name its callers read, each read from the
// ResourceManager "Pelvazo.Web.Core.Localization.AnalysisServicesConnectionText" (the resx ships beside this file in its plainest form).
namespace Pelvazo.Web.Core.Localization {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class AnalysisServicesConnectionText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal AnalysisServicesConnectionText() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Pelvazo.Web.Core.Localization.AnalysisServicesConnectionText", typeof(AnalysisServicesConnectionText).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string Azure_AppKey {
            get {
                return ResourceManager.GetString("Azure_AppKey", resourceCulture);
            }
        }

        public static string Azure_ClientId {
            get {
                return ResourceManager.GetString("Azure_ClientId", resourceCulture);
            }
        }

        public static string Azure_Tenant {
            get {
                return ResourceManager.GetString("Azure_Tenant", resourceCulture);
            }
        }

        public static string Label_Authentication {
            get {
                return ResourceManager.GetString("Label_Authentication", resourceCulture);
            }
        }

        public static string Label_CacheQuery {
            get {
                return ResourceManager.GetString("Label_CacheQuery", resourceCulture);
            }
        }

        public static string Label_DefaultCatalog {
            get {
                return ResourceManager.GetString("Label_DefaultCatalog", resourceCulture);
            }
        }

        public static string Label_HiddenObjects {
            get {
                return ResourceManager.GetString("Label_HiddenObjects", resourceCulture);
            }
        }

        public static string Label_MaxParallel {
            get {
                return ResourceManager.GetString("Label_MaxParallel", resourceCulture);
            }
        }

        public static string Label_Server {
            get {
                return ResourceManager.GetString("Label_Server", resourceCulture);
            }
        }

        public static string Label_Timeout {
            get {
                return ResourceManager.GetString("Label_Timeout", resourceCulture);
            }
        }

        public static string SpecifyCredentials_DomainUserNameLabel {
            get {
                return ResourceManager.GetString("SpecifyCredentials_DomainUserNameLabel", resourceCulture);
            }
        }

        public static string SpecifyCredentials_PasswordLabel {
            get {
                return ResourceManager.GetString("SpecifyCredentials_PasswordLabel", resourceCulture);
            }
        }

        public static string SpecifyCredentials_RunQueryAsUser {
            get {
                return ResourceManager.GetString("SpecifyCredentials_RunQueryAsUser", resourceCulture);
            }
        }

        public static string Title_AnalysisServiceConnection {
            get {
                return ResourceManager.GetString("Title_AnalysisServiceConnection", resourceCulture);
            }
        }

        public static string Title_CubeConnection {
            get {
                return ResourceManager.GetString("Title_CubeConnection", resourceCulture);
            }
        }

        public static string Title_CubeOptions {
            get {
                return ResourceManager.GetString("Title_CubeOptions", resourceCulture);
            }
        }
    }
}
