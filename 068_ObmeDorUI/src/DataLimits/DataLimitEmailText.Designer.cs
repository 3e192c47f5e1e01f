namespace ObmeDor.UI.DataLimits {
    /// <summary>
    ///   The data-limit e-mails' texts (written from the processing-time e-mails, which close with them; no text
    ///   class was in the tree). Read from the resources "ObmeDor.UI.DataLimits.DataLimitEmailText".
    /// </summary>
    public class DataLimitEmailText {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal DataLimitEmailText() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ObmeDor.UI.DataLimits.DataLimitEmailText", typeof(DataLimitEmailText).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string WarningEmail_Subject => ResourceManager.GetString("WarningEmail_Subject", resourceCulture);

        public static string WarningEmail_Opening => ResourceManager.GetString("WarningEmail_Opening", resourceCulture);

        public static string BlockedEmail_Subject => ResourceManager.GetString("BlockedEmail_Subject", resourceCulture);

        public static string BlockedEmail_Opening => ResourceManager.GetString("BlockedEmail_Opening", resourceCulture);

        public static string WarningEmail_Close => ResourceManager.GetString("WarningEmail_Close", resourceCulture);

        public static string Regards => ResourceManager.GetString("Regards", resourceCulture);

        public static string Support => ResourceManager.GetString("Support", resourceCulture);
    }
}
