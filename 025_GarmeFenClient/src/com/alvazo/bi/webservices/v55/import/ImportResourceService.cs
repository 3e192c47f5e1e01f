namespace GarmeFen.Client.com.alvazo.bi.webservices.v55.import {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="Import Resource ServiceSoap", Namespace="http://www.alvazo.com/bi/import")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecuredObject))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ResourceItem[]))]
    public class ImportResourceService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback RetrieveFoldersOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveFolderResourceListOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveResourcesOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public ImportResourceService() {
            this.Url = global::GarmeFen.Client.Properties.Settings.Default.GarmeFen_Client_com_alvazo_bi55_importservice_Import_x0020_Resource_x0020_Service;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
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
        
        /// <remarks/>
        public event RetrieveFoldersCompletedEventHandler RetrieveFoldersCompleted;
        
        /// <remarks/>
        public event RetrieveFolderResourceListCompletedEventHandler RetrieveFolderResourceListCompleted;
        
        /// <remarks/>
        public event RetrieveResourcesCompletedEventHandler RetrieveResourcesCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.alvazo.com/bi/import/RetrieveFolders", RequestNamespace="http://www.alvazo.com/bi/import", ResponseNamespace="http://www.alvazo.com/bi/import", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Folder[] RetrieveFolders() {
            object[] results = this.Invoke("RetrieveFolders", new object[0]);
            return ((Folder[])(results[0]));
        }
        
        /// <remarks/>
        public void RetrieveFoldersAsync() {
            this.RetrieveFoldersAsync(null);
        }
        
        /// <remarks/>
        public void RetrieveFoldersAsync(object userState) {
            if ((this.RetrieveFoldersOperationCompleted == null)) {
                this.RetrieveFoldersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveFoldersOperationCompleted);
            }
            this.InvokeAsync("RetrieveFolders", new object[0], this.RetrieveFoldersOperationCompleted, userState);
        }
        
        private void OnRetrieveFoldersOperationCompleted(object arg) {
            if ((this.RetrieveFoldersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveFoldersCompleted(this, new RetrieveFoldersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.alvazo.com/bi/import/RetrieveFolderResourceList", RequestNamespace="http://www.alvazo.com/bi/import", ResponseNamespace="http://www.alvazo.com/bi/import", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ResourceItem[] RetrieveFolderResourceList(int folderId) {
            object[] results = this.Invoke("RetrieveFolderResourceList", new object[] {
                        folderId});
            return ((ResourceItem[])(results[0]));
        }
        
        /// <remarks/>
        public void RetrieveFolderResourceListAsync(int folderId) {
            this.RetrieveFolderResourceListAsync(folderId, null);
        }
        
        /// <remarks/>
        public void RetrieveFolderResourceListAsync(int folderId, object userState) {
            if ((this.RetrieveFolderResourceListOperationCompleted == null)) {
                this.RetrieveFolderResourceListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveFolderResourceListOperationCompleted);
            }
            this.InvokeAsync("RetrieveFolderResourceList", new object[] {
                        folderId}, this.RetrieveFolderResourceListOperationCompleted, userState);
        }
        
        private void OnRetrieveFolderResourceListOperationCompleted(object arg) {
            if ((this.RetrieveFolderResourceListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveFolderResourceListCompleted(this, new RetrieveFolderResourceListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.alvazo.com/bi/import/RetrieveResources", RequestNamespace="http://www.alvazo.com/bi/import", ResponseNamespace="http://www.alvazo.com/bi/import", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ResourceItem[] RetrieveResources(int[] resourceIds) {
            object[] results = this.Invoke("RetrieveResources", new object[] {
                        resourceIds});
            return ((ResourceItem[])(results[0]));
        }
        
        /// <remarks/>
        public void RetrieveResourcesAsync(int[] resourceIds) {
            this.RetrieveResourcesAsync(resourceIds, null);
        }
        
        /// <remarks/>
        public void RetrieveResourcesAsync(int[] resourceIds, object userState) {
            if ((this.RetrieveResourcesOperationCompleted == null)) {
                this.RetrieveResourcesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveResourcesOperationCompleted);
            }
            this.InvokeAsync("RetrieveResources", new object[] {
                        resourceIds}, this.RetrieveResourcesOperationCompleted, userState);
        }
        
        private void OnRetrieveResourcesOperationCompleted(object arg) {
            if ((this.RetrieveResourcesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveResourcesCompleted(this, new RetrieveResourcesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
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
