namespace GarmeFen.Client.com.alvazo.bi.webservices.v60.security {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="SecurityServiceSoap", Namespace="http://com.alvazo/bi/webservices/security/")]
    public class SecurityService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        private System.Net.NetworkCredential _basicAuthCredentials;

        private WebServiceSecurityHeader webServiceSecurityHeaderValueField;

        private System.Threading.SendOrPostCallback CreateOrganizationOperationCompleted;

        private System.Threading.SendOrPostCallback DeleteOrganizationOperationCompleted;

        private System.Threading.SendOrPostCallback AddUserGroupToOrganizationOperationCompleted;

        private System.Threading.SendOrPostCallback AddExplicitGroupToOrganizationOperationCompleted;

        private System.Threading.SendOrPostCallback RemoveUserGroupFromOrganizationOperationCompleted;

        private System.Threading.SendOrPostCallback RemoveExplicitGroupFromOrganizationOperationCompleted;

        private System.Threading.SendOrPostCallback AddUserGroupToResourceOperationCompleted;

        private System.Threading.SendOrPostCallback RemoveUserGroupFromResourceOperationCompleted;

        private System.Threading.SendOrPostCallback OverrideResourcePolicyOperationCompleted;

        private System.Threading.SendOrPostCallback InheritResourcePolicyOperationCompleted;

        private System.Threading.SendOrPostCallback CreateProfileOperationCompleted;

        private System.Threading.SendOrPostCallback DeleteProfileOperationCompleted;

        private System.Threading.SendOrPostCallback GrantAdministratorsAccessOperationCompleted;

        private System.Threading.SendOrPostCallback SetOrganizationGroupOperationCompleted;

        private System.Threading.SendOrPostCallback ListOrganizationsOperationCompleted;

        private System.Threading.SendOrPostCallback ClearMembershipCacheOperationCompleted;

        private System.Threading.SendOrPostCallback GetActiveOrganizationNameOperationCompleted;

        private System.Threading.SendOrPostCallback ListAssignedRolesOperationCompleted;

        private System.Threading.SendOrPostCallback ListPermissionsOperationCompleted;

        private bool useDefaultCredentialsSetExplicitly;

        /// <summary>
        /// Sets the given userName and password as the credentials to be used for authenticating against the http endpoint.
        /// </summary>
        public WebServiceResult UseBasicAuthentication(string userName, string password) {
            _basicAuthCredentials = new System.Net.NetworkCredential(userName, password);
            return new WebServiceResult { Success = true };
        }

        protected override System.Net.WebResponse GetWebResponse(System.Net.WebRequest request)
        {
            if (_basicAuthCredentials != null) {
                request.Credentials = _basicAuthCredentials;
            }
            PelvazoClientHttpRequestHelper.SetupRequest(request);
            return base.GetWebResponse(request);
        }

        public SecurityService() {
            this.Url = global::GarmeFen.Client.Properties.Settings.Default.GarmeFen_Client_com_alvazo_bi_webservices_security_SecurityService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public WebServiceSecurityHeader WebServiceSecurityHeaderValue {
            get {
                return this.webServiceSecurityHeaderValueField;
            }
            set {
                this.webServiceSecurityHeaderValueField = value;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event CreateOrganizationCompletedEventHandler CreateOrganizationCompleted;
        
        public event DeleteOrganizationCompletedEventHandler DeleteOrganizationCompleted;
        
        public event AddUserGroupToOrganizationCompletedEventHandler AddUserGroupToOrganizationCompleted;
        
        public event AddExplicitGroupToOrganizationCompletedEventHandler AddExplicitGroupToOrganizationCompleted;
        
        public event RemoveUserGroupFromOrganizationCompletedEventHandler RemoveUserGroupFromOrganizationCompleted;
        
        public event RemoveExplicitGroupFromOrganizationCompletedEventHandler RemoveExplicitGroupFromOrganizationCompleted;
        
        public event AddUserGroupToResourceCompletedEventHandler AddUserGroupToResourceCompleted;
        
        public event RemoveUserGroupFromResourceCompletedEventHandler RemoveUserGroupFromResourceCompleted;
        
        public event OverrideResourcePolicyCompletedEventHandler OverrideResourcePolicyCompleted;
        
        public event InheritResourcePolicyCompletedEventHandler InheritResourcePolicyCompleted;
        
        public event CreateProfileCompletedEventHandler CreateProfileCompleted;
        
        public event DeleteProfileCompletedEventHandler DeleteProfileCompleted;
        
        public event GrantAdministratorsAccessCompletedEventHandler GrantAdministratorsAccessCompleted;
        
        public event SetOrganizationGroupCompletedEventHandler SetOrganizationGroupCompleted;
        
        public event ListOrganizationsCompletedEventHandler ListOrganizationsCompleted;
        
        public event ClearMembershipCacheCompletedEventHandler ClearMembershipCacheCompleted;
        
        public event GetActiveOrganizationNameCompletedEventHandler GetActiveOrganizationNameCompleted;
        
        public event ListAssignedRolesCompletedEventHandler ListAssignedRolesCompleted;
        
        public event ListPermissionsCompletedEventHandler ListPermissionsCompleted;
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://com.alvazo/bi/webservices/security/CreateOrganization", RequestNamespace="http://com.alvazo/bi/webservices/security/", ResponseNamespace="http://com.alvazo/bi/webservices/security/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult CreateOrganization(string name) {
            object[] results = this.Invoke("CreateOrganization", new object[] {
                        name});
            return ((WebServiceResult)(results[0]));
        }
        
        public void CreateOrganizationAsync(string name) {
            this.CreateOrganizationAsync(name, null);
        }
        
        public void CreateOrganizationAsync(string name, object userState) {
            if ((this.CreateOrganizationOperationCompleted == null)) {
                this.CreateOrganizationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateOrganizationOperationCompleted);
            }
            this.InvokeAsync("CreateOrganization", new object[] {
                        name}, this.CreateOrganizationOperationCompleted, userState);
        }
        
        private void OnCreateOrganizationOperationCompleted(object arg) {
            if ((this.CreateOrganizationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateOrganizationCompleted(this, new CreateOrganizationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://com.alvazo/bi/webservices/security/DeleteOrganization", RequestNamespace="http://com.alvazo/bi/webservices/security/", ResponseNamespace="http://com.alvazo/bi/webservices/security/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult DeleteOrganization(string organizationName) {
            object[] results = this.Invoke("DeleteOrganization", new object[] {
                        organizationName});
            return ((WebServiceResult)(results[0]));
        }
        
        public void DeleteOrganizationAsync(string organizationName) {
            this.DeleteOrganizationAsync(organizationName, null);
        }
        
        public void DeleteOrganizationAsync(string organizationName, object userState) {
            if ((this.DeleteOrganizationOperationCompleted == null)) {
                this.DeleteOrganizationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteOrganizationOperationCompleted);
            }
            this.InvokeAsync("DeleteOrganization", new object[] {
                        organizationName}, this.DeleteOrganizationOperationCompleted, userState);
        }
        
        private void OnDeleteOrganizationOperationCompleted(object arg) {
            if ((this.DeleteOrganizationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteOrganizationCompleted(this, new DeleteOrganizationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://com.alvazo/bi/webservices/security/AddUserGroupToOrganization", RequestNamespace="http://com.alvazo/bi/webservices/security/", ResponseNamespace="http://com.alvazo/bi/webservices/security/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult AddUserGroupToOrganization(string organizationName, string userGroupName, bool removeExistingRoles, string[] roleNames) {
            object[] results = this.Invoke("AddUserGroupToOrganization", new object[] {
                        organizationName,
                        userGroupName,
                        removeExistingRoles,
                        roleNames});
            return ((WebServiceResult)(results[0]));
        }
        
        public void AddUserGroupToOrganizationAsync(string organizationName, string userGroupName, bool removeExistingRoles, string[] roleNames) {
            this.AddUserGroupToOrganizationAsync(organizationName, userGroupName, removeExistingRoles, roleNames, null);
        }
        
        public void AddUserGroupToOrganizationAsync(string organizationName, string userGroupName, bool removeExistingRoles, string[] roleNames, object userState) {
            if ((this.AddUserGroupToOrganizationOperationCompleted == null)) {
                this.AddUserGroupToOrganizationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddUserGroupToOrganizationOperationCompleted);
            }
            this.InvokeAsync("AddUserGroupToOrganization", new object[] {
                        organizationName,
                        userGroupName,
                        removeExistingRoles,
                        roleNames}, this.AddUserGroupToOrganizationOperationCompleted, userState);
        }
        
        private void OnAddUserGroupToOrganizationOperationCompleted(object arg) {
            if ((this.AddUserGroupToOrganizationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddUserGroupToOrganizationCompleted(this, new AddUserGroupToOrganizationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://com.alvazo/bi/webservices/security/AddExplicitGroupToOrganization", RequestNamespace="http://com.alvazo/bi/webservices/security/", ResponseNamespace="http://com.alvazo/bi/webservices/security/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult AddExplicitGroupToOrganization(string organizationName, string groupName, bool removeExistingRoles, string[] roleNames) {
            object[] results = this.Invoke("AddExplicitGroupToOrganization", new object[] {
                        organizationName,
                        groupName,
                        removeExistingRoles,
                        roleNames});
            return ((WebServiceResult)(results[0]));
        }
        
        public void AddExplicitGroupToOrganizationAsync(string organizationName, string groupName, bool removeExistingRoles, string[] roleNames) {
            this.AddExplicitGroupToOrganizationAsync(organizationName, groupName, removeExistingRoles, roleNames, null);
        }
        
        public void AddExplicitGroupToOrganizationAsync(string organizationName, string groupName, bool removeExistingRoles, string[] roleNames, object userState) {
            if ((this.AddExplicitGroupToOrganizationOperationCompleted == null)) {
                this.AddExplicitGroupToOrganizationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddExplicitGroupToOrganizationOperationCompleted);
            }
            this.InvokeAsync("AddExplicitGroupToOrganization", new object[] {
                        organizationName,
                        groupName,
                        removeExistingRoles,
                        roleNames}, this.AddExplicitGroupToOrganizationOperationCompleted, userState);
        }
        
        private void OnAddExplicitGroupToOrganizationOperationCompleted(object arg) {
            if ((this.AddExplicitGroupToOrganizationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddExplicitGroupToOrganizationCompleted(this, new AddExplicitGroupToOrganizationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://com.alvazo/bi/webservices/security/RemoveUserGroupFromOrganization", RequestNamespace="http://com.alvazo/bi/webservices/security/", ResponseNamespace="http://com.alvazo/bi/webservices/security/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult RemoveUserGroupFromOrganization(string organizationName, string userGroupName) {
            object[] results = this.Invoke("RemoveUserGroupFromOrganization", new object[] {
                        organizationName,
                        userGroupName});
            return ((WebServiceResult)(results[0]));
        }
        
        public void RemoveUserGroupFromOrganizationAsync(string organizationName, string userGroupName) {
            this.RemoveUserGroupFromOrganizationAsync(organizationName, userGroupName, null);
        }
        
        public void RemoveUserGroupFromOrganizationAsync(string organizationName, string userGroupName, object userState) {
            if ((this.RemoveUserGroupFromOrganizationOperationCompleted == null)) {
                this.RemoveUserGroupFromOrganizationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveUserGroupFromOrganizationOperationCompleted);
            }
            this.InvokeAsync("RemoveUserGroupFromOrganization", new object[] {
                        organizationName,
                        userGroupName}, this.RemoveUserGroupFromOrganizationOperationCompleted, userState);
        }
        
        private void OnRemoveUserGroupFromOrganizationOperationCompleted(object arg) {
            if ((this.RemoveUserGroupFromOrganizationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveUserGroupFromOrganizationCompleted(this, new RemoveUserGroupFromOrganizationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://com.alvazo/bi/webservices/security/RemoveExplicitGroupFromOrganization", RequestNamespace="http://com.alvazo/bi/webservices/security/", ResponseNamespace="http://com.alvazo/bi/webservices/security/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult RemoveExplicitGroupFromOrganization(string organizationName, string groupName) {
            object[] results = this.Invoke("RemoveExplicitGroupFromOrganization", new object[] {
                        organizationName,
                        groupName});
            return ((WebServiceResult)(results[0]));
        }
        
        public void RemoveExplicitGroupFromOrganizationAsync(string organizationName, string groupName) {
            this.RemoveExplicitGroupFromOrganizationAsync(organizationName, groupName, null);
        }
        
        public void RemoveExplicitGroupFromOrganizationAsync(string organizationName, string groupName, object userState) {
            if ((this.RemoveExplicitGroupFromOrganizationOperationCompleted == null)) {
                this.RemoveExplicitGroupFromOrganizationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveExplicitGroupFromOrganizationOperationCompleted);
            }
            this.InvokeAsync("RemoveExplicitGroupFromOrganization", new object[] {
                        organizationName,
                        groupName}, this.RemoveExplicitGroupFromOrganizationOperationCompleted, userState);
        }
        
        private void OnRemoveExplicitGroupFromOrganizationOperationCompleted(object arg) {
            if ((this.RemoveExplicitGroupFromOrganizationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveExplicitGroupFromOrganizationCompleted(this, new RemoveExplicitGroupFromOrganizationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://com.alvazo/bi/webservices/security/AddUserGroupToResource", RequestNamespace="http://com.alvazo/bi/webservices/security/", ResponseNamespace="http://com.alvazo/bi/webservices/security/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult AddUserGroupToResource(string resourcePath, string userGroupName, bool removeExistingRoles, string[] roleNames) {
            object[] results = this.Invoke("AddUserGroupToResource", new object[] {
                        resourcePath,
                        userGroupName,
                        removeExistingRoles,
                        roleNames});
            return ((WebServiceResult)(results[0]));
        }
        
        public void AddUserGroupToResourceAsync(string resourcePath, string userGroupName, bool removeExistingRoles, string[] roleNames) {
            this.AddUserGroupToResourceAsync(resourcePath, userGroupName, removeExistingRoles, roleNames, null);
        }
        
        public void AddUserGroupToResourceAsync(string resourcePath, string userGroupName, bool removeExistingRoles, string[] roleNames, object userState) {
            if ((this.AddUserGroupToResourceOperationCompleted == null)) {
                this.AddUserGroupToResourceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddUserGroupToResourceOperationCompleted);
            }
            this.InvokeAsync("AddUserGroupToResource", new object[] {
                        resourcePath,
                        userGroupName,
                        removeExistingRoles,
                        roleNames}, this.AddUserGroupToResourceOperationCompleted, userState);
        }
        
        private void OnAddUserGroupToResourceOperationCompleted(object arg) {
            if ((this.AddUserGroupToResourceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddUserGroupToResourceCompleted(this, new AddUserGroupToResourceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://com.alvazo/bi/webservices/security/RemoveUserGroupFromResource", RequestNamespace="http://com.alvazo/bi/webservices/security/", ResponseNamespace="http://com.alvazo/bi/webservices/security/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult RemoveUserGroupFromResource(string resourcePath, string userGroupName) {
            object[] results = this.Invoke("RemoveUserGroupFromResource", new object[] {
                        resourcePath,
                        userGroupName});
            return ((WebServiceResult)(results[0]));
        }
        
        public void RemoveUserGroupFromResourceAsync(string resourcePath, string userGroupName) {
            this.RemoveUserGroupFromResourceAsync(resourcePath, userGroupName, null);
        }
        
        public void RemoveUserGroupFromResourceAsync(string resourcePath, string userGroupName, object userState) {
            if ((this.RemoveUserGroupFromResourceOperationCompleted == null)) {
                this.RemoveUserGroupFromResourceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveUserGroupFromResourceOperationCompleted);
            }
            this.InvokeAsync("RemoveUserGroupFromResource", new object[] {
                        resourcePath,
                        userGroupName}, this.RemoveUserGroupFromResourceOperationCompleted, userState);
        }
        
        private void OnRemoveUserGroupFromResourceOperationCompleted(object arg) {
            if ((this.RemoveUserGroupFromResourceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveUserGroupFromResourceCompleted(this, new RemoveUserGroupFromResourceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://com.alvazo/bi/webservices/security/OverrideResourcePolicy", RequestNamespace="http://com.alvazo/bi/webservices/security/", ResponseNamespace="http://com.alvazo/bi/webservices/security/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult OverrideResourcePolicy(string resourcePath, bool copyPolicy) {
            object[] results = this.Invoke("OverrideResourcePolicy", new object[] {
                        resourcePath,
                        copyPolicy});
            return ((WebServiceResult)(results[0]));
        }
        
        public void OverrideResourcePolicyAsync(string resourcePath, bool copyPolicy) {
            this.OverrideResourcePolicyAsync(resourcePath, copyPolicy, null);
        }
        
        public void OverrideResourcePolicyAsync(string resourcePath, bool copyPolicy, object userState) {
            if ((this.OverrideResourcePolicyOperationCompleted == null)) {
                this.OverrideResourcePolicyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnOverrideResourcePolicyOperationCompleted);
            }
            this.InvokeAsync("OverrideResourcePolicy", new object[] {
                        resourcePath,
                        copyPolicy}, this.OverrideResourcePolicyOperationCompleted, userState);
        }
        
        private void OnOverrideResourcePolicyOperationCompleted(object arg) {
            if ((this.OverrideResourcePolicyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.OverrideResourcePolicyCompleted(this, new OverrideResourcePolicyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://com.alvazo/bi/webservices/security/InheritResourcePolicy", RequestNamespace="http://com.alvazo/bi/webservices/security/", ResponseNamespace="http://com.alvazo/bi/webservices/security/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult InheritResourcePolicy(string resourcePath) {
            object[] results = this.Invoke("InheritResourcePolicy", new object[] {
                        resourcePath});
            return ((WebServiceResult)(results[0]));
        }
        
        public void InheritResourcePolicyAsync(string resourcePath) {
            this.InheritResourcePolicyAsync(resourcePath, null);
        }
        
        public void InheritResourcePolicyAsync(string resourcePath, object userState) {
            if ((this.InheritResourcePolicyOperationCompleted == null)) {
                this.InheritResourcePolicyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnInheritResourcePolicyOperationCompleted);
            }
            this.InvokeAsync("InheritResourcePolicy", new object[] {
                        resourcePath}, this.InheritResourcePolicyOperationCompleted, userState);
        }
        
        private void OnInheritResourcePolicyOperationCompleted(object arg) {
            if ((this.InheritResourcePolicyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.InheritResourcePolicyCompleted(this, new InheritResourcePolicyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://com.alvazo/bi/webservices/security/CreateProfile", RequestNamespace="http://com.alvazo/bi/webservices/security/", ResponseNamespace="http://com.alvazo/bi/webservices/security/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult CreateProfile(string userGroupName, string organizationName, KeyValuePairOfStringString[] options) {
            object[] results = this.Invoke("CreateProfile", new object[] {
                        userGroupName,
                        organizationName,
                        options});
            return ((WebServiceResult)(results[0]));
        }
        
        public void CreateProfileAsync(string userGroupName, string organizationName, KeyValuePairOfStringString[] options) {
            this.CreateProfileAsync(userGroupName, organizationName, options, null);
        }
        
        public void CreateProfileAsync(string userGroupName, string organizationName, KeyValuePairOfStringString[] options, object userState) {
            if ((this.CreateProfileOperationCompleted == null)) {
                this.CreateProfileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateProfileOperationCompleted);
            }
            this.InvokeAsync("CreateProfile", new object[] {
                        userGroupName,
                        organizationName,
                        options}, this.CreateProfileOperationCompleted, userState);
        }
        
        private void OnCreateProfileOperationCompleted(object arg) {
            if ((this.CreateProfileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateProfileCompleted(this, new CreateProfileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://com.alvazo/bi/webservices/security/DeleteProfile", RequestNamespace="http://com.alvazo/bi/webservices/security/", ResponseNamespace="http://com.alvazo/bi/webservices/security/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult DeleteProfile(string userGroupName) {
            object[] results = this.Invoke("DeleteProfile", new object[] {
                        userGroupName});
            return ((WebServiceResult)(results[0]));
        }
        
        public void DeleteProfileAsync(string userGroupName) {
            this.DeleteProfileAsync(userGroupName, null);
        }
        
        public void DeleteProfileAsync(string userGroupName, object userState) {
            if ((this.DeleteProfileOperationCompleted == null)) {
                this.DeleteProfileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteProfileOperationCompleted);
            }
            this.InvokeAsync("DeleteProfile", new object[] {
                        userGroupName}, this.DeleteProfileOperationCompleted, userState);
        }
        
        private void OnDeleteProfileOperationCompleted(object arg) {
            if ((this.DeleteProfileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteProfileCompleted(this, new DeleteProfileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://com.alvazo/bi/webservices/security/GrantAdministratorsAccess", RequestNamespace="http://com.alvazo/bi/webservices/security/", ResponseNamespace="http://com.alvazo/bi/webservices/security/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult GrantAdministratorsAccess() {
            object[] results = this.Invoke("GrantAdministratorsAccess", new object[0]);
            return ((WebServiceResult)(results[0]));
        }
        
        public void GrantAdministratorsAccessAsync() {
            this.GrantAdministratorsAccessAsync(null);
        }
        
        public void GrantAdministratorsAccessAsync(object userState) {
            if ((this.GrantAdministratorsAccessOperationCompleted == null)) {
                this.GrantAdministratorsAccessOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGrantAdministratorsAccessOperationCompleted);
            }
            this.InvokeAsync("GrantAdministratorsAccess", new object[0], this.GrantAdministratorsAccessOperationCompleted, userState);
        }
        
        private void OnGrantAdministratorsAccessOperationCompleted(object arg) {
            if ((this.GrantAdministratorsAccessCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GrantAdministratorsAccessCompleted(this, new GrantAdministratorsAccessCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://com.alvazo/bi/webservices/security/SetOrganizationGroup", RequestNamespace="http://com.alvazo/bi/webservices/security/", ResponseNamespace="http://com.alvazo/bi/webservices/security/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult SetOrganizationGroup(string groupName, string organizationName) {
            object[] results = this.Invoke("SetOrganizationGroup", new object[] {
                        groupName,
                        organizationName});
            return ((WebServiceResult)(results[0]));
        }
        
        public void SetOrganizationGroupAsync(string groupName, string organizationName) {
            this.SetOrganizationGroupAsync(groupName, organizationName, null);
        }
        
        public void SetOrganizationGroupAsync(string groupName, string organizationName, object userState) {
            if ((this.SetOrganizationGroupOperationCompleted == null)) {
                this.SetOrganizationGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetOrganizationGroupOperationCompleted);
            }
            this.InvokeAsync("SetOrganizationGroup", new object[] {
                        groupName,
                        organizationName}, this.SetOrganizationGroupOperationCompleted, userState);
        }
        
        private void OnSetOrganizationGroupOperationCompleted(object arg) {
            if ((this.SetOrganizationGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetOrganizationGroupCompleted(this, new SetOrganizationGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://com.alvazo/bi/webservices/security/ListOrganizations", RequestNamespace="http://com.alvazo/bi/webservices/security/", ResponseNamespace="http://com.alvazo/bi/webservices/security/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ListWebServiceResult ListOrganizations() {
            object[] results = this.Invoke("ListOrganizations", new object[0]);
            return ((ListWebServiceResult)(results[0]));
        }
        
        public void ListOrganizationsAsync() {
            this.ListOrganizationsAsync(null);
        }
        
        public void ListOrganizationsAsync(object userState) {
            if ((this.ListOrganizationsOperationCompleted == null)) {
                this.ListOrganizationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListOrganizationsOperationCompleted);
            }
            this.InvokeAsync("ListOrganizations", new object[0], this.ListOrganizationsOperationCompleted, userState);
        }
        
        private void OnListOrganizationsOperationCompleted(object arg) {
            if ((this.ListOrganizationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListOrganizationsCompleted(this, new ListOrganizationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://com.alvazo/bi/webservices/security/ClearMembershipCache", RequestNamespace="http://com.alvazo/bi/webservices/security/", ResponseNamespace="http://com.alvazo/bi/webservices/security/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ListWebServiceResult ClearMembershipCache() {
            object[] results = this.Invoke("ClearMembershipCache", new object[0]);
            return ((ListWebServiceResult)(results[0]));
        }
        
        public void ClearMembershipCacheAsync() {
            this.ClearMembershipCacheAsync(null);
        }
        
        public void ClearMembershipCacheAsync(object userState) {
            if ((this.ClearMembershipCacheOperationCompleted == null)) {
                this.ClearMembershipCacheOperationCompleted = new System.Threading.SendOrPostCallback(this.OnClearMembershipCacheOperationCompleted);
            }
            this.InvokeAsync("ClearMembershipCache", new object[0], this.ClearMembershipCacheOperationCompleted, userState);
        }
        
        private void OnClearMembershipCacheOperationCompleted(object arg) {
            if ((this.ClearMembershipCacheCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ClearMembershipCacheCompleted(this, new ClearMembershipCacheCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://com.alvazo/bi/webservices/security/GetActiveOrganizationName", RequestNamespace="http://com.alvazo/bi/webservices/security/", ResponseNamespace="http://com.alvazo/bi/webservices/security/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult GetActiveOrganizationName(string userGroupName) {
            object[] results = this.Invoke("GetActiveOrganizationName", new object[] {
                        userGroupName});
            return ((WebServiceResult)(results[0]));
        }
        
        public void GetActiveOrganizationNameAsync(string userGroupName) {
            this.GetActiveOrganizationNameAsync(userGroupName, null);
        }
        
        public void GetActiveOrganizationNameAsync(string userGroupName, object userState) {
            if ((this.GetActiveOrganizationNameOperationCompleted == null)) {
                this.GetActiveOrganizationNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetActiveOrganizationNameOperationCompleted);
            }
            this.InvokeAsync("GetActiveOrganizationName", new object[] {
                        userGroupName}, this.GetActiveOrganizationNameOperationCompleted, userState);
        }
        
        private void OnGetActiveOrganizationNameOperationCompleted(object arg) {
            if ((this.GetActiveOrganizationNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetActiveOrganizationNameCompleted(this, new GetActiveOrganizationNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://com.alvazo/bi/webservices/security/ListAssignedRoles", RequestNamespace="http://com.alvazo/bi/webservices/security/", ResponseNamespace="http://com.alvazo/bi/webservices/security/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ListWebServiceResult ListAssignedRoles(string organizationName, string userGroupName) {
            object[] results = this.Invoke("ListAssignedRoles", new object[] {
                        organizationName,
                        userGroupName});
            return ((ListWebServiceResult)(results[0]));
        }
        
        public void ListAssignedRolesAsync(string organizationName, string userGroupName) {
            this.ListAssignedRolesAsync(organizationName, userGroupName, null);
        }
        
        public void ListAssignedRolesAsync(string organizationName, string userGroupName, object userState) {
            if ((this.ListAssignedRolesOperationCompleted == null)) {
                this.ListAssignedRolesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListAssignedRolesOperationCompleted);
            }
            this.InvokeAsync("ListAssignedRoles", new object[] {
                        organizationName,
                        userGroupName}, this.ListAssignedRolesOperationCompleted, userState);
        }
        
        private void OnListAssignedRolesOperationCompleted(object arg) {
            if ((this.ListAssignedRolesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListAssignedRolesCompleted(this, new ListAssignedRolesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://com.alvazo/bi/webservices/security/ListPermissions", RequestNamespace="http://com.alvazo/bi/webservices/security/", ResponseNamespace="http://com.alvazo/bi/webservices/security/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PermissionListWebServiceResult ListPermissions(string organizationName) {
            object[] results = this.Invoke("ListPermissions", new object[] {
                        organizationName});
            return ((PermissionListWebServiceResult)(results[0]));
        }
        
        public void ListPermissionsAsync(string organizationName) {
            this.ListPermissionsAsync(organizationName, null);
        }
        
        public void ListPermissionsAsync(string organizationName, object userState) {
            if ((this.ListPermissionsOperationCompleted == null)) {
                this.ListPermissionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListPermissionsOperationCompleted);
            }
            this.InvokeAsync("ListPermissions", new object[] {
                        organizationName}, this.ListPermissionsOperationCompleted, userState);
        }
        
        private void OnListPermissionsOperationCompleted(object arg) {
            if ((this.ListPermissionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListPermissionsCompleted(this, new ListPermissionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
