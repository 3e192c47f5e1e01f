namespace GarmeFen.Core.Persistence {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class PersistenceText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal PersistenceText() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarmeFen.Core.Persistence.PersistenceText", typeof(PersistenceText).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Message_DeletedItemsPurged {
            get {
                return ResourceManager.GetString("Message_DeletedItemsPurged", resourceCulture);
            }
        }
        
        public static string Title_DeletedItemsPurged {
            get {
                return ResourceManager.GetString("Title_DeletedItemsPurged", resourceCulture);
            }
        }
    }
}
