namespace Pelvazo.AdminTool.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Pelvazo.AdminTool.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The default website &apos;{0}&apos; uses port 80; stopping it..
        /// </summary>
        internal static string Message_DefaultWebsiteDetected {
            get {
                return ResourceManager.GetString("Message_DefaultWebsiteDetected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error reading the website status: {0}.
        /// </summary>
        internal static string Message_ErrorReadingWebsiteStatus {
            get {
                return ResourceManager.GetString("Message_ErrorReadingWebsiteStatus", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Waiting for {0}: website {1}, application pool {2}..
        /// </summary>
        internal static string Message_WaitingForWebsite {
            get {
                return ResourceManager.GetString("Message_WaitingForWebsite", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} is ready: website {1}, application pool {2}..
        /// </summary>
        internal static string Message_WebsiteStateReady {
            get {
                return ResourceManager.GetString("Message_WebsiteStateReady", resourceCulture);
            }
        }
    }
}
