namespace Pelvazo.Query.QueryParts.ExpressionTemplates {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ExpressionTemplateText {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ExpressionTemplateText() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Pelvazo.Query.QueryParts.ExpressionTemplates.ExpressionTemplateText", typeof(ExpressionTemplateText).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string ExpressionTemplate {
            get { return ResourceManager.GetString("ExpressionTemplate", resourceCulture); }
        }

        public static string Message_CannotContainSelect {
            get { return ResourceManager.GetString("Message_CannotContainSelect", resourceCulture); }
        }

        public static string Message_CannotContainWith {
            get { return ResourceManager.GetString("Message_CannotContainWith", resourceCulture); }
        }

        public static string Message_SetsThatRequireContextMustBeAliased {
            get { return ResourceManager.GetString("Message_SetsThatRequireContextMustBeAliased", resourceCulture); }
        }

        public static string TemplateType_Set {
            get { return ResourceManager.GetString("TemplateType_Set", resourceCulture); }
        }

        public static string PresetCalculationOrder_PreAggregation {
            get { return ResourceManager.GetString("PresetCalculationOrder_PreAggregation", resourceCulture); }
        }

        public static string PresetCalculationOrder_PreAggregation_Desc {
            get { return ResourceManager.GetString("PresetCalculationOrder_PreAggregation_Desc", resourceCulture); }
        }

        public static string PresetCalculationOrder_Aggregation {
            get { return ResourceManager.GetString("PresetCalculationOrder_Aggregation", resourceCulture); }
        }

        public static string PresetCalculationOrder_Aggregation_Desc {
            get { return ResourceManager.GetString("PresetCalculationOrder_Aggregation_Desc", resourceCulture); }
        }

        public static string PresetCalculationOrder_PostAggregation {
            get { return ResourceManager.GetString("PresetCalculationOrder_PostAggregation", resourceCulture); }
        }

        public static string PresetCalculationOrder_PostAggregation_Desc {
            get { return ResourceManager.GetString("PresetCalculationOrder_PostAggregation_Desc", resourceCulture); }
        }
    }
}
