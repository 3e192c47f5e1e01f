// Text class for LogicalOperatorText.resx: one property a name its callers read, each read from the
// ResourceManager "GarmeFen.Core.Resources.LogicalOperatorText" (the resx ships beside this file in its plainest form).
namespace GarmeFen.Core.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class LogicalOperatorText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal LogicalOperatorText() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarmeFen.Core.Resources.LogicalOperatorText", typeof(LogicalOperatorText).Assembly);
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

        public static string LogicalOperator_And {
            get {
                return ResourceManager.GetString("LogicalOperator_And", resourceCulture);
            }
        }
        
        public static string LogicalOperator_Or {
            get {
                return ResourceManager.GetString("LogicalOperator_Or", resourceCulture);
            }
        }
        
    }
}
