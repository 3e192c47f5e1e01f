namespace ObmeDor.UI.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class UpgradeMessageText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal UpgradeMessageText() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.UpgradeMessageText", typeof(UpgradeMessageText).Assembly);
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
        ///   Looks up a localized string similar to From v 2015 p 0 r 22 index creating script.
        /// </summary>
        public static string FromV2015P0R22IndexCreatingScript {
            get {
                return ResourceManager.GetString("FromV2015P0R22IndexCreatingScript", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From v 2016 p 0 r 22 columns deselected: {0}.
        /// </summary>
        public static string FromV2016P0R22ColumnsDeselected {
            get {
                return ResourceManager.GetString("FromV2016P0R22ColumnsDeselected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From v 2016 p 0 r 22 columns renamed and unmapped: {0}.
        /// </summary>
        public static string FromV2016P0R22ColumnsRenamedAndUnmapped {
            get {
                return ResourceManager.GetString("FromV2016P0R22ColumnsRenamedAndUnmapped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From v 2016 p 0 r 24 cube needs republishing.
        /// </summary>
        public static string FromV2016P0R24CubeNeedsRepublishing {
            get {
                return ResourceManager.GetString("FromV2016P0R24CubeNeedsRepublishing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pipeline from v 2019 p 1 add date boundary columns: {0}, {1}.
        /// </summary>
        public static string Pipeline_FromV2019P1AddDateBoundaryColumns {
            get {
                return ResourceManager.GetString("Pipeline_FromV2019P1AddDateBoundaryColumns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sage x 3 language setting reset: {0}.
        /// </summary>
        public static string SageX3LanguageSettingReset {
            get {
                return ResourceManager.GetString("SageX3LanguageSettingReset", resourceCulture);
            }
        }
    }
}
