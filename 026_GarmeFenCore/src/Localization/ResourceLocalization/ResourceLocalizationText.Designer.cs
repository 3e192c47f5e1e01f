// Text class for ResourceLocalizationText.resx: one property a name its callers read, each read from the
// ResourceManager "GarmeFen.Core.Localization.ResourceLocalization.ResourceLocalizationText" (the resx ships beside this file in its plainest form).
namespace GarmeFen.Core.Localization.ResourceLocalization {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class ResourceLocalizationText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ResourceLocalizationText() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarmeFen.Core.Localization.ResourceLocalization.ResourceLocalizationText", typeof(ResourceLocalizationText).Assembly);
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

        public static string Error_DeserializationFailure {
            get {
                return ResourceManager.GetString("Error_DeserializationFailure", resourceCulture);
            }
        }

        public static string Error_FailedToImportResourceTranslations {
            get {
                return ResourceManager.GetString("Error_FailedToImportResourceTranslations", resourceCulture);
            }
        }
    }
}
