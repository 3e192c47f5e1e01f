namespace Pelvazo.Olap {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   (written for the names the part reads)
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class FormattedNumberText {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal FormattedNumberText() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Pelvazo.Olap.FormattedNumberText", typeof(FormattedNumberText).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string Error_InvalidNumberFormat {
            get { return ResourceManager.GetString("Error_InvalidNumberFormat", resourceCulture); }
        }

        public static string Error_NonFormattableCell {
            get { return ResourceManager.GetString("Error_NonFormattableCell", resourceCulture); }
        }

        public static string FormattedValue_False {
            get { return ResourceManager.GetString("FormattedValue_False", resourceCulture); }
        }

        public static string FormattedValue_No {
            get { return ResourceManager.GetString("FormattedValue_No", resourceCulture); }
        }

        public static string FormattedValue_Off {
            get { return ResourceManager.GetString("FormattedValue_Off", resourceCulture); }
        }

        public static string FormattedValue_On {
            get { return ResourceManager.GetString("FormattedValue_On", resourceCulture); }
        }

        public static string FormattedValue_True {
            get { return ResourceManager.GetString("FormattedValue_True", resourceCulture); }
        }

        public static string FormattedValue_Yes {
            get { return ResourceManager.GetString("FormattedValue_Yes", resourceCulture); }
        }
        public static string Label_Currency_Dollar {
            get { return ResourceManager.GetString("Label_Currency_Dollar", resourceCulture); }
        }

        public static string Label_Currency_Euro {
            get { return ResourceManager.GetString("Label_Currency_Euro", resourceCulture); }
        }

        public static string Label_Currency_Pound {
            get { return ResourceManager.GetString("Label_Currency_Pound", resourceCulture); }
        }

        public static string Label_Currency_Yen {
            get { return ResourceManager.GetString("Label_Currency_Yen", resourceCulture); }
        }
    }
}
