namespace GarmeFen.Portal.Helpers.ExportCellLimits {
    /// <summary>
    ///   The texts of the export cell limit (a failed export's message; the client reads them too), read from
    ///   ExportCellLimitText.resx (plainest form: the names read, in English).
    /// </summary>
    public class ExportCellLimitText {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ExportCellLimitText() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("GarmeFen.Portal.Helpers.ExportCellLimits.ExportCellLimitText", typeof(ExportCellLimitText).Assembly);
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

        public static string LogMessage_ResultExceedsLimit {
            get {
                return ResourceManager.GetString("LogMessage_ResultExceedsLimit", resourceCulture);
            }
        }

        public static string Message_HowToResolveCellLimit {
            get {
                return ResourceManager.GetString("Message_HowToResolveCellLimit", resourceCulture);
            }
        }
    }
}
