// Text class for ColorPickerText.resx: one property a name its callers read, each read from the
// ResourceManager "Pelvazo.Web.Core.Localization.ColorPickerText" (the resx ships beside this file in its plainest form).
namespace Pelvazo.Web.Core.Localization {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class ColorPickerText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ColorPickerText() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Pelvazo.Web.Core.Localization.ColorPickerText", typeof(ColorPickerText).Assembly);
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

        public static string Label_Default {
            get {
                return ResourceManager.GetString("Label_Default", resourceCulture);
            }
        }

        public static string Label_MoreColors {
            get {
                return ResourceManager.GetString("Label_MoreColors", resourceCulture);
            }
        }

        public static string Label_Transparent {
            get {
                return ResourceManager.GetString("Label_Transparent", resourceCulture);
            }
        }
    }
}
