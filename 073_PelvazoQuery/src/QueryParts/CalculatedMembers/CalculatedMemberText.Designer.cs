namespace Pelvazo.Query.QueryParts.CalculatedMembers {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class CalculatedMemberText {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal CalculatedMemberText() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Pelvazo.Query.QueryParts.CalculatedMembers.CalculatedMemberText", typeof(CalculatedMemberText).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string Error_CalculatedMemberCircularReference {
            get { return ResourceManager.GetString("Error_CalculatedMemberCircularReference", resourceCulture); }
        }

        public static string Error_FormulaRequired {
            get { return ResourceManager.GetString("Error_FormulaRequired", resourceCulture); }
        }

        public static string TypeName_CalculatedMember {
            get { return ResourceManager.GetString("TypeName_CalculatedMember", resourceCulture); }
        }
    }
}
