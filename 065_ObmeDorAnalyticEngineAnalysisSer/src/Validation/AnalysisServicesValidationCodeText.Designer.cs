namespace ObmeDor.AnalyticEngine.AnalysisServices.Validation {
    /// <summary>
    ///   Strongly-typed and parameterized string resources used for displaying feedback to the user.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AnalysisServicesValidationCodeText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AnalysisServicesValidationCodeText() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.AnalyticEngine.AnalysisServices.Validation.AnalysisServicesVa" +
                            "lidationCodeText", typeof(AnalysisServicesValidationCodeText).Assembly);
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
        ///   Looks up a localized string similar to The password specified is null or empty..
        /// </summary>
        public static string AnalysisServicesValidationCode_PasswordIsEmpty {
            get {
                return ResourceManager.GetString("AnalysisServicesValidationCode_PasswordIsEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server is empty..
        /// </summary>
        public static string AnalysisServicesValidationCode_ServerIsEmpty {
            get {
                return ResourceManager.GetString("AnalysisServicesValidationCode_ServerIsEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The user name specified is null or empty..
        /// </summary>
        public static string AnalysisServicesValidationCode_UserNameIsEmpty {
            get {
                return ResourceManager.GetString("AnalysisServicesValidationCode_UserNameIsEmpty", resourceCulture);
            }
        }
    }
}
