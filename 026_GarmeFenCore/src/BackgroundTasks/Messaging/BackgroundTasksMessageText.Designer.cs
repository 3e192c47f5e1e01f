// Text class for BackgroundTasksMessageText.resx: one property a name its callers read, each read from the
// ResourceManager "GarmeFen.Core.BackgroundTasks.Messaging.BackgroundTasksMessageText" (the resx ships beside this file in its plainest form).
namespace GarmeFen.Core.BackgroundTasks.Messaging {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class BackgroundTasksMessageText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal BackgroundTasksMessageText() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarmeFen.Core.BackgroundTasks.Messaging.BackgroundTasksMessageText", typeof(BackgroundTasksMessageText).Assembly);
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

        public static string Message_TaskCancelled {
            get {
                return ResourceManager.GetString("Message_TaskCancelled", resourceCulture);
            }
        }

        public static string Message_TaskCancelling {
            get {
                return ResourceManager.GetString("Message_TaskCancelling", resourceCulture);
            }
        }
    }
}
