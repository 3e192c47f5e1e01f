namespace ObmeDor.UI.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class CalendarText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CalendarText() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.CalendarText", typeof(CalendarText).Assembly);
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
        ///   Looks up a localized string similar to Calendars.
        /// </summary>
        public static string Calendars {
            get {
                return ResourceManager.GetString("Calendars", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minor delimiter.
        /// </summary>
        public static string MinorDelimiter {
            get {
                return ResourceManager.GetString("MinorDelimiter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Months.
        /// </summary>
        public static string Months {
            get {
                return ResourceManager.GetString("Months", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quarters.
        /// </summary>
        public static string Quarters {
            get {
                return ResourceManager.GetString("Quarters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Semesters.
        /// </summary>
        public static string Semesters {
            get {
                return ResourceManager.GetString("Semesters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Week pattern calendar weeks short.
        /// </summary>
        public static string WeekPattern_CalendarWeeks_Short {
            get {
                return ResourceManager.GetString("WeekPattern_CalendarWeeks_Short", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Week pattern w 445 short.
        /// </summary>
        public static string WeekPattern_W445_Short {
            get {
                return ResourceManager.GetString("WeekPattern_W445_Short", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Week pattern w 454 short.
        /// </summary>
        public static string WeekPattern_W454_Short {
            get {
                return ResourceManager.GetString("WeekPattern_W454_Short", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Week pattern w 544 short.
        /// </summary>
        public static string WeekPattern_W544_Short {
            get {
                return ResourceManager.GetString("WeekPattern_W544_Short", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Week pattern whole months 13 short.
        /// </summary>
        public static string WeekPattern_WholeMonths13_Short {
            get {
                return ResourceManager.GetString("WeekPattern_WholeMonths13_Short", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Week pattern whole weeks 52 short.
        /// </summary>
        public static string WeekPattern_WholeWeeks52_Short {
            get {
                return ResourceManager.GetString("WeekPattern_WholeWeeks52_Short", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weeks.
        /// </summary>
        public static string Weeks {
            get {
                return ResourceManager.GetString("Weeks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Years.
        /// </summary>
        public static string Years {
            get {
                return ResourceManager.GetString("Years", resourceCulture);
            }
        }
    }
}
