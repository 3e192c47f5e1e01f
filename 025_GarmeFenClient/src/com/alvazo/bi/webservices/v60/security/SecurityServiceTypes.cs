// The data types and completion events of the SecurityService web reference: the shapes the
// portal's SecurityService (028 WebServices/v60) sends and receives.
namespace GarmeFen.Client.com.alvazo.bi.webservices.v60.security {

    /// <summary>
    /// Same fields as the resource proxy's header but serialized in this service's namespace, so
    /// the two types cannot stand in for each other.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(Namespace = "http://com.alvazo/bi/webservices/security/", IsNullable = false)]
    public class WebServiceSecurityHeader : System.Web.Services.Protocols.SoapHeader {
        /// <summary>
        /// Public fields that the serializer writes as the header's UserName and Password child
        /// elements on every call that carries the header.
        /// </summary>
        public string UserName;
        public string Password;
    }

    /// <summary>
    /// A distinct type from the resource namespace's WebServiceResult, even though both hold
    /// Success and Message; values do not convert between the two.
    /// </summary>
    public class WebServiceResult {
        public bool Success { get; set; }
        public string Message { get; set; }
    }

    public class ListWebServiceResult : WebServiceResult {
        /// <summary>
        /// Payload of list calls: one string per entry, read alongside the inherited Success and
        /// Message.
        /// </summary>
        public string[] List { get; set; }
    }

    public class PermissionListWebServiceResult : WebServiceResult {
        /// <summary>
        /// Each element pairs one UserName with a Roles array.
        /// </summary>
        public PermissionList[] PermissionList { get; set; }
    }

    public class PermissionList {
        public string UserName { get; set; }
        public string[] Roles { get; set; }
    }

    /// <summary>
    /// Key and Value are two string elements; none of the completion results in this file returns
    /// this type.
    /// </summary>
    public class KeyValuePairOfStringString {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// Every completion here follows one pattern. Each web method has a handler delegate and an
    /// AsyncCompletedEventArgs subclass, which keeps the raw result array and exposes it through a
    /// checked Result property.
    /// </summary>
    public delegate void CreateOrganizationCompletedEventHandler(object sender, CreateOrganizationCompletedEventArgs e);

    public class CreateOrganizationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Raw return values handed over by the proxy; element 0 is the web method's return.
        /// </summary>
        private readonly object[] results;

        /// <summary>
        /// The base class stores exception and cancelled for RaiseExceptionIfNecessary. The
        /// constructor is internal, so only this assembly creates these arguments.
        /// </summary>
        internal CreateOrganizationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public WebServiceResult Result {
            get {
                // Throws TargetInvocationException wrapping Error when the call failed, or
                // InvalidOperationException when it was cancelled. Check Error and Cancelled first
                // to read the outcome without a throw.
                this.RaiseExceptionIfNecessary();
                // Throws InvalidCastException if element 0 holds anything but a WebServiceResult.
                return ((WebServiceResult)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Reading e.Result for a DeleteOrganization completion applies the same error and cancellation
    /// check as the create event.
    /// </summary>
    public delegate void DeleteOrganizationCompletedEventHandler(object sender, DeleteOrganizationCompletedEventArgs e);

    public class DeleteOrganizationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private readonly object[] results;

        internal DeleteOrganizationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public WebServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WebServiceResult)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// The add and remove group completions that follow all return a plain WebServiceResult, so
    /// their outcome is only Success and Message.
    /// </summary>
    public delegate void AddUserGroupToOrganizationCompletedEventHandler(object sender, AddUserGroupToOrganizationCompletedEventArgs e);

    public class AddUserGroupToOrganizationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private readonly object[] results;

        internal AddUserGroupToOrganizationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public WebServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WebServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void AddExplicitGroupToOrganizationCompletedEventHandler(object sender, AddExplicitGroupToOrganizationCompletedEventArgs e);

    public class AddExplicitGroupToOrganizationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private readonly object[] results;

        internal AddExplicitGroupToOrganizationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            // Keeps a reference to the array as given, so later changes to that array show through
            // Result.
            this.results = results;
        }

        public WebServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WebServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void RemoveUserGroupFromOrganizationCompletedEventHandler(object sender, RemoveUserGroupFromOrganizationCompletedEventArgs e);

    public class RemoveUserGroupFromOrganizationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private readonly object[] results;

        internal RemoveUserGroupFromOrganizationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Element 0 is cast only after the check, so a failed call never reaches the cast.
        /// </summary>
        public WebServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WebServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void RemoveExplicitGroupFromOrganizationCompletedEventHandler(object sender, RemoveExplicitGroupFromOrganizationCompletedEventArgs e);

    public class RemoveExplicitGroupFromOrganizationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private readonly object[] results;

        internal RemoveExplicitGroupFromOrganizationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The check runs again on every read, so each read of Result for a failed call throws.
        /// </summary>
        public WebServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WebServiceResult)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Resource-level group changes complete through the same pattern as the organization ones
    /// above.
    /// </summary>
    public delegate void AddUserGroupToResourceCompletedEventHandler(object sender, AddUserGroupToResourceCompletedEventArgs e);

    public class AddUserGroupToResourceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private readonly object[] results;

        internal AddUserGroupToResourceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public WebServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WebServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void RemoveUserGroupFromResourceCompletedEventHandler(object sender, RemoveUserGroupFromResourceCompletedEventArgs e);

    public class RemoveUserGroupFromResourceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private readonly object[] results;

        internal RemoveUserGroupFromResourceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Each read returns the same object from element 0; the getter neither caches nor copies
        /// it.
        /// </summary>
        public WebServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WebServiceResult)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Override and inherit policy completions share the WebServiceResult shape; only the event
    /// type tells them apart.
    /// </summary>
    public delegate void OverrideResourcePolicyCompletedEventHandler(object sender, OverrideResourcePolicyCompletedEventArgs e);

    public class OverrideResourcePolicyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private readonly object[] results;

        internal OverrideResourcePolicyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public WebServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WebServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void InheritResourcePolicyCompletedEventHandler(object sender, InheritResourcePolicyCompletedEventArgs e);

    public class InheritResourcePolicyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private readonly object[] results;

        internal InheritResourcePolicyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// A cancelled call throws here even when results holds a value, because the check comes
        /// before the cast.
        /// </summary>
        public WebServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WebServiceResult)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Profile create and delete completions report only Success and Message.
    /// </summary>
    public delegate void CreateProfileCompletedEventHandler(object sender, CreateProfileCompletedEventArgs e);

    public class CreateProfileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private readonly object[] results;

        internal CreateProfileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public WebServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WebServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void DeleteProfileCompletedEventHandler(object sender, DeleteProfileCompletedEventArgs e);

    public class DeleteProfileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private readonly object[] results;

        internal DeleteProfileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public WebServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WebServiceResult)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Same checked Result as the others, returning a plain WebServiceResult.
    /// </summary>
    public delegate void GrantAdministratorsAccessCompletedEventHandler(object sender, GrantAdministratorsAccessCompletedEventArgs e);

    public class GrantAdministratorsAccessCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private readonly object[] results;

        internal GrantAdministratorsAccessCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public WebServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WebServiceResult)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Completes SetOrganizationGroup with the same error-then-cast sequence.
    /// </summary>
    public delegate void SetOrganizationGroupCompletedEventHandler(object sender, SetOrganizationGroupCompletedEventArgs e);

    public class SetOrganizationGroupCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private readonly object[] results;

        internal SetOrganizationGroupCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public WebServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WebServiceResult)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// First completion with a payload: Result is a ListWebServiceResult, whose List holds the
    /// returned strings.
    /// </summary>
    public delegate void ListOrganizationsCompletedEventHandler(object sender, ListOrganizationsCompletedEventArgs e);

    public class ListOrganizationsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private readonly object[] results;

        internal ListOrganizationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public ListWebServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                // The declared result type must match what the proxy stores in element 0, or this
                // cast throws InvalidCastException.
                return ((ListWebServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void ClearMembershipCacheCompletedEventHandler(object sender, ClearMembershipCacheCompletedEventArgs e);

    public class ClearMembershipCacheCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private readonly object[] results;

        internal ClearMembershipCacheCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Returns a ListWebServiceResult rather than the plain result, so the reply can carry a
        /// List of strings beside Success and Message.
        /// </summary>
        public ListWebServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ListWebServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void GetActiveOrganizationNameCompletedEventHandler(object sender, GetActiveOrganizationNameCompletedEventArgs e);

    public class GetActiveOrganizationNameCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private readonly object[] results;

        internal GetActiveOrganizationNameCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Plain WebServiceResult with no payload field, so whatever the service reports comes only
        /// through Success and Message.
        /// </summary>
        public WebServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WebServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void ListAssignedRolesCompletedEventHandler(object sender, ListAssignedRolesCompletedEventArgs e);

    public class ListAssignedRolesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private readonly object[] results;

        internal ListAssignedRolesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// List holds the returned strings; the error check runs before Result can be read.
        /// </summary>
        public ListWebServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ListWebServiceResult)(this.results[0]));
            }
        }
    }

    public delegate void ListPermissionsCompletedEventHandler(object sender, ListPermissionsCompletedEventArgs e);

    public class ListPermissionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private readonly object[] results;

        internal ListPermissionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Returns PermissionListWebServiceResult, whose PermissionList array pairs user names with
        /// role arrays.
        /// </summary>
        public PermissionListWebServiceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((PermissionListWebServiceResult)(this.results[0]));
            }
        }
    }
}
