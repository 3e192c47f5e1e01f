namespace ObmeDor.UI.ModelServers {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ModelServerConnectionText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ModelServerConnectionText() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.UI.ModelServers.ModelServerConnectionText", typeof(ModelServerConnectionText).Assembly);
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
        ///   Looks up a localized string similar to Message test failed to process test cube: {0}.
        /// </summary>
        public static string Message_Test_FailedToProcessTestCube {
            get {
                return ResourceManager.GetString("Message_Test_FailedToProcessTestCube", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message test failed to process test cube on service user.
        /// </summary>
        public static string Message_Test_FailedToProcessTestCubeOnServiceUser {
            get {
                return ResourceManager.GetString("Message_Test_FailedToProcessTestCubeOnServiceUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message test sufficient access to process cubes.
        /// </summary>
        public static string Message_Test_SufficientAccessToProcessCubes {
            get {
                return ResourceManager.GetString("Message_Test_SufficientAccessToProcessCubes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message unsupported azure sql edition for model creation.
        /// </summary>
        public static string Message_UnsupportedAzureSqlEditionForModelCreation {
            get {
                return ResourceManager.GetString("Message_UnsupportedAzureSqlEditionForModelCreation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message warehouse connection successful.
        /// </summary>
        public static string Message_WarehouseConnectionSuccessful {
            get {
                return ResourceManager.GetString("Message_WarehouseConnectionSuccessful", resourceCulture);
            }
        }
    }
}
