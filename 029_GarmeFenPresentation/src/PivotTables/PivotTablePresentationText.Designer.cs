namespace GarmeFen.Presentation.PivotTables {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   (written for the names 029's pivot table adapter and Excel export read; PivotTablePresentationText.resx
    ///   beside it holds them)
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class PivotTablePresentationText {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal PivotTablePresentationText() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("GarmeFen.Presentation.PivotTables.PivotTablePresentationText", typeof(PivotTablePresentationText).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string Error_FailedToGenerateCurrentMembers {
            get { return ResourceManager.GetString("Error_FailedToGenerateCurrentMembers", resourceCulture); }
        }

        internal static string Label_CurrentMembers {
            get { return ResourceManager.GetString("Label_CurrentMembers", resourceCulture); }
        }

        internal static string Label_ExecutedOn {
            get { return ResourceManager.GetString("Label_ExecutedOn", resourceCulture); }
        }
    }
}
