namespace ObmeDor.UI.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class WarehouseStorageNotificationText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal WarehouseStorageNotificationText() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.WarehouseStorageNotificationText", typeof(WarehouseStorageNotificationText).Assembly);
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
        ///   Looks up a localized string similar to Message warehouse storage days limit exceeded: {0}.
        /// </summary>
        public static string Message_WarehouseStorageDaysLimitExceeded {
            get {
                return ResourceManager.GetString("Message_WarehouseStorageDaysLimitExceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message warehouse storage limit exceeded and model processes prevented.
        /// </summary>
        public static string Message_WarehouseStorageLimitExceededAndModelProcessesPrevented {
            get {
                return ResourceManager.GetString("Message_WarehouseStorageLimitExceededAndModelProcessesPrevented", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message warehouse storage limit exceeded and source migration prevented.
        /// </summary>
        public static string Message_WarehouseStorageLimitExceededAndSourceMigrationPrevented {
            get {
                return ResourceManager.GetString("Message_WarehouseStorageLimitExceededAndSourceMigrationPrevented", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message warehouse storage process limit exceeded: {0}.
        /// </summary>
        public static string Message_WarehouseStorageProcessLimitExceeded {
            get {
                return ResourceManager.GetString("Message_WarehouseStorageProcessLimitExceeded", resourceCulture);
            }
        }
    }
}
