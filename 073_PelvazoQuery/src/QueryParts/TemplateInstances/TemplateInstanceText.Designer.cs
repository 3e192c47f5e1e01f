namespace Pelvazo.Query.QueryParts.TemplateInstances {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class TemplateInstanceText {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal TemplateInstanceText() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Pelvazo.Query.QueryParts.TemplateInstances.TemplateInstanceText", typeof(TemplateInstanceText).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string Error_ExpressionTemplateResourceNotFound {
            get { return ResourceManager.GetString("Error_ExpressionTemplateResourceNotFound", resourceCulture); }
        }

        public static string Error_ExpressionTemplateXHasUnpopulatedRequiredFieldY {
            get { return ResourceManager.GetString("Error_ExpressionTemplateXHasUnpopulatedRequiredFieldY", resourceCulture); }
        }

        public static string ReferenceableTemplateFormula {
            get { return ResourceManager.GetString("ReferenceableTemplateFormula", resourceCulture); }
        }
    }
}
