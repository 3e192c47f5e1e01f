namespace GarmeFen.Core.Resources.DataSources {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   (written for the names 030's connection infos read: the reasons a cube or database connection
    ///   is invalid; its .resx ships beside it)
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class CoreConnectionText {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal CoreConnectionText() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("GarmeFen.Core.Resources.DataSources.CoreConnectionText", typeof(CoreConnectionText).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string Connection_DataSourceInaccessible {
            get { return ResourceManager.GetString("Connection_DataSourceInaccessible", resourceCulture); }
        }

        public static string Connection_NoCube {
            get { return ResourceManager.GetString("Connection_NoCube", resourceCulture); }
        }

        public static string Connection_NoDataSource {
            get { return ResourceManager.GetString("Connection_NoDataSource", resourceCulture); }
        }

        public static string Connection_NoDatabase {
            get { return ResourceManager.GetString("Connection_NoDatabase", resourceCulture); }
        }

        public static string Connection_NoServer {
            get { return ResourceManager.GetString("Connection_NoServer", resourceCulture); }
        }

        public static string Error_CannotCreateModelServer {
            get { return ResourceManager.GetString("Error_CannotCreateModelServer", resourceCulture); }
        }
    }
}
