// The data types and completion events of the v5.5 Import Resource Service web reference. No
// portal service of this version is in the tree and nothing calls this proxy: the types carry only
// what the proxy names (ResourceItem and Folder are secured objects, as its XmlInclude says).
namespace GarmeFen.Client.com.alvazo.bi.webservices.v55.import {

    /// <summary>
    /// XmlInclude lets the XmlSerializer write and read ResourceItem and Folder wherever a
    /// SecuredObject is declared. A new subclass needs its own XmlInclude here, or serializing it
    /// fails.
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(ResourceItem))]
    [System.Xml.Serialization.XmlInclude(typeof(Folder))]
    public class SecuredObject {
    }

    public class ResourceItem : SecuredObject {
    }

    public class Folder : SecuredObject {
    }

    public delegate void RetrieveFoldersCompletedEventHandler(object sender, RetrieveFoldersCompletedEventArgs e);

    public class RetrieveFoldersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Holds the call's return values as the proxy hands them over; element 0 is the web
        /// method's return.
        /// </summary>
        private readonly object[] results;

        /// <summary>
        /// Exception and the cancelled flag go to AsyncCompletedEventArgs, which
        /// RaiseExceptionIfNecessary checks. The constructor is internal, so only this assembly
        /// builds these arguments.
        /// </summary>
        internal RetrieveFoldersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public Folder[] Result {
            get {
                // Throws when the call failed or was cancelled, so Result never returns for such a
                // call. Otherwise element 0 is cast to Folder[], and that cast throws
                // InvalidCastException if it holds another type.
                this.RaiseExceptionIfNecessary();
                return ((Folder[])(this.results[0]));
            }
        }
    }

    public delegate void RetrieveFolderResourceListCompletedEventHandler(object sender, RetrieveFolderResourceListCompletedEventArgs e);

    public class RetrieveFolderResourceListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private readonly object[] results;

        internal RetrieveFolderResourceListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ResourceItem[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Same order as the folder result: check for error or cancellation first, then
                // cast element 0 to ResourceItem[].
                return ((ResourceItem[])(this.results[0]));
            }
        }
    }

    public delegate void RetrieveResourcesCompletedEventHandler(object sender, RetrieveResourcesCompletedEventArgs e);

    public class RetrieveResourcesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private readonly object[] results;

        internal RetrieveResourcesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ResourceItem[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ResourceItem[])(this.results[0]));
            }
        }
    }
}
