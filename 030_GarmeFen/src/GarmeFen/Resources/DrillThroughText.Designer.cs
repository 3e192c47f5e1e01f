namespace GarmeFen.Resources {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   (written for the names 030 and 028 read: drill-through names, labels and errors; DrillThroughText.resx
    ///   beside it holds them)
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class DrillThroughText {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal DrillThroughText() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("GarmeFen.Resources.DrillThroughText", typeof(DrillThroughText).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string Error_ResourceIsAlreadyDrillThroughTarget {
            get { return ResourceManager.GetString("Error_ResourceIsAlreadyDrillThroughTarget", resourceCulture); }
        }

        public static string Error_SelectionIncludesNonDrillTargetResources {
            get { return ResourceManager.GetString("Error_SelectionIncludesNonDrillTargetResources", resourceCulture); }
        }

        public static string FormatString_Name {
            get { return ResourceManager.GetString("FormatString_Name", resourceCulture); }
        }

        public static string Label_CreateDrillThrough {
            get { return ResourceManager.GetString("Label_CreateDrillThrough", resourceCulture); }
        }

        public static string Label_DrillAcrossToResource {
            get { return ResourceManager.GetString("Label_DrillAcrossToResource", resourceCulture); }
        }
    }
}
