// Web-reference proxy of the portal's ResourceService (028 WebServices/v60/ResourceService.cs,
// served at WebServices/v60/ResourceService.asmx): the web methods the client calls, SOAP 1.1
// document/literal in the service's namespace, with the WebServiceSecurityHeader sent on each call.
namespace GarmeFen.Client.com.alvazo.bi.webservices.v60.resource {

    /// <summary>
    /// Each public method packs its arguments in parameter order, calls Invoke by web-method name
    /// and casts element 0 of the reply to the declared result type. Every request then passes
    /// through GetWebResponse, so the basic-auth credential and the shared setup apply to all
    /// methods alike. Url, header and credential are instance state, so one instance carries one
    /// endpoint and one identity at a time.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ResourceServiceSoap", Namespace="http://vendor.example/webservices/bi/resource/")]
    public class ResourceService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// Null until UseBasicAuthentication runs; while it is null, GetWebResponse leaves the
        /// request's credentials as they are.
        /// </summary>
        private System.Net.NetworkCredential _basicAuthCredentials;

        public ResourceService() {
            // The endpoint is read from application settings at construction. Assigning Url
            // afterwards points this instance elsewhere.
            this.Url = global::GarmeFen.Client.Properties.Settings.Default.GarmeFen_Client_com_alvazo_bi_webservices_v60_resourceservice_ResourceService;
        }

        /// <summary>
        /// Named by the SoapHeader attribute on every web method, so set it before calling. The
        /// same header object goes out with each call until it is replaced.
        /// </summary>
        public WebServiceSecurityHeader WebServiceSecurityHeaderValue { get; set; }

        /// <summary>
        /// Sets the given userName and password as the credentials to be used for authenticating against the http endpoint.
        /// </summary>
        public WebServiceResult UseBasicAuthentication(string userName, string password) {
            // Only stores the credential; GetWebResponse attaches it on the next web-method call.
            // Calling again replaces the earlier credential.
            _basicAuthCredentials = new System.Net.NetworkCredential(userName, password);
            // Always reports success, because no request is made here and nothing can fail.
            return new WebServiceResult { Success = true };
        }

        /// <summary>
        /// Runs for every Invoke, just before the request is sent and the response read.
        /// </summary>
        protected override System.Net.WebResponse GetWebResponse(System.Net.WebRequest request) {
            if (_basicAuthCredentials != null) {
                // Set on the HTTP request itself, so the transport can answer an authentication
                // challenge with it. It is not placed in the SOAP header.
                request.Credentials = _basicAuthCredentials;
            }
            // Runs last before sending, so it sees the credential already on the request, and
            // whatever it changes applies to every call.
            PelvazoClientHttpRequestHelper.SetupRequest(request);
            return base.GetWebResponse(request);
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/webservices/bi/resource/ImportResources", RequestNamespace="http://vendor.example/webservices/bi/resource/", ResponseNamespace="http://vendor.example/webservices/bi/resource/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult ImportResources(string folderPath, string importBase64, string dataSourcePath) {
            // Invoke throws SoapException on a SOAP fault. A handled failure comes back instead as
            // Success false with a Message. The cast throws if element 0 is not a
            // WebServiceResult.
            object[] results = this.Invoke("ImportResources", new object[] {folderPath, importBase64, dataSourcePath});
            return ((WebServiceResult)(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/webservices/bi/resource/UploadResource", RequestNamespace="http://vendor.example/webservices/bi/resource/", ResponseNamespace="http://vendor.example/webservices/bi/resource/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult UploadResource(string folderPath, byte[] data, string dataSourcePath, string databaseName, string cubeName) {
            // data is a byte array, which the serializer sends as base64 text. ImportResources, by
            // contrast, takes content that is already base64 in a string.
            object[] results = this.Invoke("UploadResource", new object[] {folderPath, data, dataSourcePath, databaseName, cubeName});
            return ((WebServiceResult)(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/webservices/bi/resource/CreateFolder", RequestNamespace="http://vendor.example/webservices/bi/resource/", ResponseNamespace="http://vendor.example/webservices/bi/resource/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult CreateFolder(string folderPath) {
            // One argument, plain WebServiceResult back; the caller reads Success and Message for
            // the outcome.
            object[] results = this.Invoke("CreateFolder", new object[] {folderPath});
            return ((WebServiceResult)(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/webservices/bi/resource/ExportResources", RequestNamespace="http://vendor.example/webservices/bi/resource/", ResponseNamespace="http://vendor.example/webservices/bi/resource/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataWebServiceResult ExportResources(string[] resourcePaths, bool followReferences, bool encrypt) {
            // DataWebServiceResult adds Data, the returned bytes, beside Success and Message.
            object[] results = this.Invoke("ExportResources", new object[] {resourcePaths, followReferences, encrypt});
            return ((DataWebServiceResult)(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/webservices/bi/resource/ExportResourceAsSystem", RequestNamespace="http://vendor.example/webservices/bi/resource/", ResponseNamespace="http://vendor.example/webservices/bi/resource/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataWebServiceResult ExportResourceAsSystem(string resourcePath, System.Guid parentSystemFolderId) {
            // The Guid is written as its string form in the request element.
            object[] results = this.Invoke("ExportResourceAsSystem", new object[] {resourcePath, parentSystemFolderId});
            return ((DataWebServiceResult)(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/webservices/bi/resource/ListResources", RequestNamespace="http://vendor.example/webservices/bi/resource/", ResponseNamespace="http://vendor.example/webservices/bi/resource/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ResourceListWebServiceResult ListResources(string folderPath) {
            // Items come back in the result's ResourceInfo array, with the call's status in
            // Success and Message.
            object[] results = this.Invoke("ListResources", new object[] {folderPath});
            return ((ResourceListWebServiceResult)(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/webservices/bi/resource/ValidateResources", RequestNamespace="http://vendor.example/webservices/bi/resource/", ResponseNamespace="http://vendor.example/webservices/bi/resource/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ResourceValidationListWebServiceResult ValidateResources(string resourcePath) {
            // Each ResourceValidationResult adds ResourcePath and Status to the Id, Name and Type
            // inherited from ResourceInfo.
            object[] results = this.Invoke("ValidateResources", new object[] {resourcePath});
            return ((ResourceValidationListWebServiceResult)(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/webservices/bi/resource/CreateDataSource", RequestNamespace="http://vendor.example/webservices/bi/resource/", ResponseNamespace="http://vendor.example/webservices/bi/resource/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult CreateDataSource(string folderPath, string resourceName, string analysisServicesServer, string defaultCube, bool alwaysConnectAsSpecifiedUser, bool runQueryAsLoggedInUser, bool applicationPoolServiceAccount, string domain, string userName, string password) {
            // The ten values must stay in the declared order, because Invoke pairs array entries
            // with the method's parameters by position. The three booleans travel as separate
            // flags.
            object[] results = this.Invoke("CreateDataSource", new object[] {folderPath, resourceName, analysisServicesServer, defaultCube, alwaysConnectAsSpecifiedUser, runQueryAsLoggedInUser, applicationPoolServiceAccount, domain, userName, password});
            return ((WebServiceResult)(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/webservices/bi/resource/DeleteResource", RequestNamespace="http://vendor.example/webservices/bi/resource/", ResponseNamespace="http://vendor.example/webservices/bi/resource/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult DeleteResource(string resourcePath) {
            // The path is the only argument; the outcome arrives in Success and Message unless the
            // service faults.
            object[] results = this.Invoke("DeleteResource", new object[] {resourcePath});
            return ((WebServiceResult)(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/webservices/bi/resource/ResetConnections", RequestNamespace="http://vendor.example/webservices/bi/resource/", ResponseNamespace="http://vendor.example/webservices/bi/resource/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult ResetConnections(string dataSourcePath, string server, string defaultCube) {
            // Keep each argument array in the order of the method's parameters, since Invoke
            // matches values to parameter names by position.
            object[] results = this.Invoke("ResetConnections", new object[] {dataSourcePath, server, defaultCube});
            return ((WebServiceResult)(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/webservices/bi/resource/MapConnection", RequestNamespace="http://vendor.example/webservices/bi/resource/", ResponseNamespace="http://vendor.example/webservices/bi/resource/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult MapConnection(string resourcePath, string newDataSourcePath, string newDatabase, string newCube) {
            // Sends the resource path followed by the three new values, in parameter order.
            object[] results = this.Invoke("MapConnection", new object[] {resourcePath, newDataSourcePath, newDatabase, newCube});
            return ((WebServiceResult)(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/webservices/bi/resource/ClearQueue", RequestNamespace="http://vendor.example/webservices/bi/resource/", ResponseNamespace="http://vendor.example/webservices/bi/resource/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult ClearQueue() {
            // An empty argument array still sends the wrapped request element, with no children.
            object[] results = this.Invoke("ClearQueue", new object[] {});
            return ((WebServiceResult)(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/webservices/bi/resource/TestAllPublications", RequestNamespace="http://vendor.example/webservices/bi/resource/", ResponseNamespace="http://vendor.example/webservices/bi/resource/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult TestAllPublications(string userName) {
            // This userName travels in the body as an argument, separate from the UserName in the
            // security header.
            object[] results = this.Invoke("TestAllPublications", new object[] {userName});
            return ((WebServiceResult)(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/webservices/bi/resource/Exists", RequestNamespace="http://vendor.example/webservices/bi/resource/", ResponseNamespace="http://vendor.example/webservices/bi/resource/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebServiceResult Exists(string resourcePath) {
            // Returns the plain WebServiceResult, so any answer travels only in Success and
            // Message.
            object[] results = this.Invoke("Exists", new object[] {resourcePath});
            return ((WebServiceResult)(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("WebServiceSecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/webservices/bi/resource/CreateResourceSearchMetadata", RequestNamespace="http://vendor.example/webservices/bi/resource/", ResponseNamespace="http://vendor.example/webservices/bi/resource/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataWebServiceResult CreateResourceSearchMetadata(System.Xml.XmlElement[] xmlResources, string embeddedResourcePath) {
            // XmlElement values are written into the request as literal XML, not as escaped text.
            object[] results = this.Invoke("CreateResourceSearchMetadata", new object[] {xmlResources, embeddedResourcePath});
            return ((DataWebServiceResult)(results[0]));
        }
    }

    /// <summary>
    /// Serialized under this service's namespace. The security namespace has its own header type
    /// with the same fields, and the two cannot be swapped.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(Namespace = "http://vendor.example/webservices/bi/resource/", IsNullable = false)]
    public class WebServiceSecurityHeader : System.Web.Services.Protocols.SoapHeader {
        /// <summary>
        /// Public fields, which the serializer writes as the header's UserName and Password child
        /// elements.
        /// </summary>
        public string UserName;
        public string Password;
    }

    /// <summary>
    /// Base of every result in this namespace; the derived results add a payload beside Success and
    /// Message.
    /// </summary>
    public class WebServiceResult {
        public bool Success { get; set; }
        public string Message { get; set; }
    }

    public class DataWebServiceResult : WebServiceResult {
        /// <summary>
        /// Travels as base64 text in the response.
        /// </summary>
        public byte[] Data { get; set; }
    }

    public class ResourceListWebServiceResult : WebServiceResult {
        /// <summary>
        /// One ResourceInfo per listed item, each with its Id, Name and Type.
        /// </summary>
        public ResourceInfo[] ResourceInfo { get; set; }
    }

    /// <summary>
    /// Also the base of ResourceValidationResult, so a change here alters both list results.
    /// </summary>
    public class ResourceInfo {
        public System.Guid Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
    }

    public class ResourceValidationListWebServiceResult : WebServiceResult {
        /// <summary>
        /// One entry per validated resource.
        /// </summary>
        public ResourceValidationResult[] ResourceValidationResult { get; set; }
    }

    /// <summary>
    /// Inherits Id, Name and Type, so validation entries carry the same identity fields as list
    /// entries.
    /// </summary>
    public class ResourceValidationResult : ResourceInfo {
        public string ResourcePath { get; set; }
        public string Status { get; set; }
    }
}
