// Text class for PublicationText.resx: one property a name its callers read, each read from the
// ResourceManager "GarmeFen.Core.Publications.PublicationText" (the resx ships beside this file in its plainest form).
namespace GarmeFen.Core.Publications {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class PublicationText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal PublicationText() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarmeFen.Core.Publications.PublicationText", typeof(PublicationText).Assembly);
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

        public static string RecipientGroupNotFound {
            get {
                return ResourceManager.GetString("RecipientGroupNotFound", resourceCulture);
            }
        }

        public static string RecipientUserNotFound {
            get {
                return ResourceManager.GetString("RecipientUserNotFound", resourceCulture);
            }
        }
    }
}
