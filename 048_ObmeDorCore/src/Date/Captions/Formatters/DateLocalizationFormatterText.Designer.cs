namespace ObmeDor.Core.Date.Captions.Formatters {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class DateLocalizationFormatterText {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal DateLocalizationFormatterText() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.Core.Date.Captions.Formatters.DateLocalizationFormatterText", typeof(DateLocalizationFormatterText).Assembly);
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

        public static string Title_Month_Long {
            get {
                return ResourceManager.GetString("Title_Month_Long", resourceCulture);
            }
        }

        public static string Title_Month_Short {
            get {
                return ResourceManager.GetString("Title_Month_Short", resourceCulture);
            }
        }

        public static string Title_Quarter_Long {
            get {
                return ResourceManager.GetString("Title_Quarter_Long", resourceCulture);
            }
        }

        public static string Title_Quarter_Short {
            get {
                return ResourceManager.GetString("Title_Quarter_Short", resourceCulture);
            }
        }

        public static string Title_Semester_Long {
            get {
                return ResourceManager.GetString("Title_Semester_Long", resourceCulture);
            }
        }

        public static string Title_Semester_Short {
            get {
                return ResourceManager.GetString("Title_Semester_Short", resourceCulture);
            }
        }

        public static string Title_SourcePeriod_Long {
            get {
                return ResourceManager.GetString("Title_SourcePeriod_Long", resourceCulture);
            }
        }

        public static string Title_SourcePeriod_Short {
            get {
                return ResourceManager.GetString("Title_SourcePeriod_Short", resourceCulture);
            }
        }

        public static string Title_SourcePeriodYear_Long {
            get {
                return ResourceManager.GetString("Title_SourcePeriodYear_Long", resourceCulture);
            }
        }

        public static string Title_SourcePeriodYear_Short {
            get {
                return ResourceManager.GetString("Title_SourcePeriodYear_Short", resourceCulture);
            }
        }

        public static string Title_Week_Long {
            get {
                return ResourceManager.GetString("Title_Week_Long", resourceCulture);
            }
        }

        public static string Title_Week_Short {
            get {
                return ResourceManager.GetString("Title_Week_Short", resourceCulture);
            }
        }
    }
}
