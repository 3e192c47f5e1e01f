/*
 * Exposes resource management as SOAP web methods: importing, uploading and exporting resources,
 * creating folders and data sources, listing, validating, deleting, remapping cube connections,
 * clearing the work queue, testing publications, checking existence, evaluating KPIs and building
 * search metadata. Every web method passes the incoming SoapHeader and a lambda holding its work
 * to RunAsSoapUser, plus either null or a function that builds a failure result from its argument.
 * Paths are resolved through the path loader against Organization.Current. Import and upload first
 * get or create the destination folder, then switch the current organization to that folder's
 * organization so that data source lookups resolve there. The constructor fills the shared
 * collaborators.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Linq;
using GarmeFen.Core;
using System.Data;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Resources.ImportExport;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using GarmeFen.Portal.Helpers.PublicationRules;
using GarmeFen.Resources;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.ImportExport;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.PublicationRules;
using GarmeFen.Resources.Resolutions;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Exceptions;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Modules;
using Pelvazo.Olap.Kpis;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Serialization;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Olap;
using GarmeFen.Portal.WebServices.v60;

namespace GarmeFen.Portal.WebServices.v60
{
    /// <summary>
    /// Web services for BI resources.
    /// </summary>
    [WebService(Namespace = "http://vendor.example/webservices/bi/resource/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    [ExcludeInCloudAttribute]
    public class ResourceService : WebService
    {
        /// <summary>
        /// ASMX fills this public field from the incoming SOAP header because each web method's
        /// SoapHeader attribute names it, so renaming it requires changing every attribute as well.
        /// </summary>
        public WebServiceSecurityHeader SoapHeader;

        /// <summary>
        /// The constructor assigns these collaborators, and every web method and helper below reads
        /// them.
        /// </summary>
        private IWorkQueue _workQueue;
        private IPublicationRulePublisher _publicationRulePublisher;
        private IResourceRepository _resourceRepository;
        private IAllAnalysisServicesConnectionProvider _connectionProvider;
        private IOptionalOrganizationResourcePathLoader _resourcePathLoader;
        private IOrganizationResourcePathFactory _resourcePathFactory;
        private IImportPipelineFactory _importPipelineFactory;
        private IUserResourceService _resourceService;
        private IInsecureResourceService _insecureResourceService;
        private ISensitiveInfoCleaner _sensitiveInfoCleaner;
        private IDisconnectedResourceSetFactory _disconnectedResourceSetFactory;
        private WebServiceSecurityContextHelper _webServiceSecurityContextHelper;
        private IZippedXmlDisconnectedResourceSetSerializer _serializer;

        public ResourceService()
        {
            // The lambda's parameter types come from the generic arguments in order, so each
            // parameter's type, not its name, decides which field it fills. For example, taskQueue
            // becomes _workQueue and clearSensitiveInfoHandlerIndex becomes _sensitiveInfoCleaner.
            FakeInjection.Construct.With<IOptionalOrganizationResourcePathLoader, IWorkQueue, IPublicationRulePublisher, IResourceRepository, IAllAnalysisServicesConnectionProvider, IImportPipelineFactory, IOrganizationResourcePathFactory, IUserResourceService, IInsecureResourceService, ISensitiveInfoCleaner, IDisconnectedResourceSetFactory, WebServiceSecurityContextHelper, IZippedXmlDisconnectedResourceSetSerializer>((resourcePathLoader, taskQueue, publicationRulePublisher, resourceRepository, connectionProvider, importPipelineStageProvider, resourcePathFactory, resourceService, insecureResourceService, clearSensitiveInfoHandlerIndex, disconnectedResourceSetFactory, webServiceSecurityContextHelper, serializer) =>
            {
                _resourcePathLoader = resourcePathLoader;
                _workQueue = taskQueue;
                _publicationRulePublisher = publicationRulePublisher;
                _resourceRepository = resourceRepository;
                _connectionProvider = connectionProvider;
                _importPipelineFactory = importPipelineStageProvider;
                _resourcePathFactory = resourcePathFactory;
                _resourceService = resourceService;
                _insecureResourceService = insecureResourceService;
                _sensitiveInfoCleaner = clearSensitiveInfoHandlerIndex;
                _disconnectedResourceSetFactory = disconnectedResourceSetFactory;
                _webServiceSecurityContextHelper = webServiceSecurityContextHelper;
                _serializer = serializer;
            });
        }

        /// <summary>
        /// Imports a set of Analysis Services queries and associated resources.
        /// </summary>
        [WebMethod]
        [SoapHeader("SoapHeader")]
        public WebServiceResult ImportResources(string folderPath, string importBase64, string dataSourcePath)
        {
            // Gets or creates the destination folder, decodes the Base64 package, and runs every
            // remaining import stage. It then remaps each imported cube connection onto the server
            // of the given data source. No error handler is passed, so only data-source and
            // ImportException failures become explicit failure results here.
            return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
            {
                // This has to come first, because its Organization scopes the data source lookup
                // below. The folder is created before the data source is checked.
                Folder destinationFolder = GetOrCreateDestinationFolder(folderPath);
                
                // While this scope is open, Organization.Current is the destination organization,
                // so GetServerConnectionInfo resolves dataSourcePath inside that organization.
                using (Organization.OverrideCurrent(destinationFolder.Organization))
                {
                    IServerConnectionInfo serverConnectionInfo = GetServerConnectionInfo(dataSourcePath);

                    if (ServerConnectionInfo.IsNull(serverConnectionInfo))
                    {
                        return new WebServiceResult(false, WebServiceText.CannotFindDataSource0.FormatWith(dataSourcePath));
                    }

                    // Convert.FromBase64String throws FormatException on malformed input, and the
                    // ImportException catch below does not handle that exception.
                    var bytes = Convert.FromBase64String(importBase64);
                    var import = new Import(destinationFolder, bytes);

                    IEnumerable<IResourceReference> references;

                    try
                    {
                        IImportPipeline importPipeline = _importPipelineFactory.Create(import);

                        // The factory builds each stage in the order RemainingStages yields it,
                        // and each stage runs against the shared pipeline. Any stage that throws
                        // ImportException stops the loop, and its message becomes the failure
                        // result.
                        foreach (ImportStage importStage in importPipeline.RemainingStages())
                        {
                            _importPipelineFactory.CreateStage(importStage).Go(importPipeline);
                        }
                    }
                    catch (ImportException e)
                    {
                        return new WebServiceResult(false, e.Message);
                    }

                    // The references are read only after every stage has run against the import.
                    references = import.References;

                    var mappingSet = ImportCubeMappingSetFactory.Default.Create(references);

                    // The references are grouped by their original connection key. Each group's
                    // resources are repointed from that key to a cube connection on the chosen
                    // server and then saved through the repository.
                    foreach (ImportCubeMapping mappingLink in mappingSet.CubeMappings)
                    {
                        DataSourceMapper.MapConnectionsAndSave(mappingLink.AssociatedResources.Select(r => r.ResourceForWrite), mappingLink.OriginalConnectionKey.QueryConnectionKey, mappingLink.OriginalConnectionKey.CreateCubeConnection(serverConnectionInfo), _resourceRepository);
                    }
                }

                return new WebServiceResult(true, WebServiceText.SuccessfullyImported);
            }, null);
        }

        [WebMethod]
        [SoapHeader("SoapHeader")]
        public WebServiceResult UploadResource(string folderPath, byte[] data, string dataSourcePath = null, string databaseName = null, string cubeName = null)
        {
            // Accepts exactly one serialized resource, upgrades it, and creates it, or overwrites
            // the resource that has the same Id. An optional data source path remaps its cube
            // connection before saving.
            return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
            {
                DisconnectedResourceSet disconnectedResourceSet = _disconnectedResourceSetFactory.Create(data);
                new GarmeFen.Resources.DisconnectedResourceSetUpgrader(disconnectedResourceSet).EnsureUpgraded();

                // More than one item is rejected here. An empty set passes this check, and Single
                // below then throws InvalidOperationException.
                if (disconnectedResourceSet.AllResourceItems.CountGreaterThan(1))
                {
                    return new WebServiceResult(false, WebServiceText.CannotUploadMultipleResources);
                }

                Resource resourceForEntry = disconnectedResourceSet.AllResourceItems.Single().Resource;

                // The existing resource is matched by the uploaded resource's Id, not by its path.
                // A null result means the resource is new.
                var existingResource = _resourceService.GetResourceForWrite(resourceForEntry.Id);

                Folder destinationFolder = GetOrCreateDestinationFolder(folderPath);

                using (Organization.OverrideCurrent(destinationFolder.Organization))
                {
                    IServerConnectionInfo serverConnectionInfo = ServerConnectionInfo.Null;

                    // The data source is optional. When the path is empty, serverConnectionInfo
                    // stays Null, and the mapping step further down is skipped.
                    if (dataSourcePath.IsNotEmpty())
                    {
                        serverConnectionInfo = GetServerConnectionInfo(dataSourcePath);

                        if (ServerConnectionInfo.IsNull(serverConnectionInfo))
                        {
                            return new WebServiceResult(false, WebServiceText.CannotFindDataSource0.FormatWith(dataSourcePath));
                        }
                    }

                    // An overwrite must keep the type. For example, uploading a chart whose Id
                    // belongs to an existing query fails here.
                    if (existingResource != null && existingResource.ResourceTypeName != resourceForEntry.ResourceTypeName)
                    {
                        return new WebServiceResult(false, WebServiceText.DifferentResourceType);
                    }

                    // An overwrite must also stay in the same folder: an existing resource whose
                    // ParentId differs from the destination folder's Id is rejected rather than
                    // moved.
                    if (existingResource != null && existingResource.ParentId != destinationFolder.Id)
                    {
                        return new WebServiceResult(false, WebServiceText.DifferentResourcePath);
                    }

                    if (!ServerConnectionInfo.IsNull(serverConnectionInfo))
                    {
                        // The mapping runs before the save so that the stored resource carries the
                        // new connection, using databaseName and cubeName as given, including
                        // null.
                        new MapResourceToDataSourceCommand(serverConnectionInfo, resourceForEntry, databaseName, cubeName).Execute();
                    }

                    // The existing resource is passed along, and when it is null the command takes
                    // the create path.
                    new CreateOrSaveResourceCommand(destinationFolder, resourceForEntry, existingResource).Execute();
                }

                return new WebServiceResult(true, WebServiceText.SuccessfullyUploaded);
            }, null);
        }

        [WebMethod]
        [SoapHeader("SoapHeader")]
        public WebServiceResult CreateFolder(string folderPath)
        {
            // Reports success whether the folder already existed or was just created, because the
            // returned folder is discarded.
            return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
            {
                GetOrCreateDestinationFolder(folderPath);

                return new WebServiceResult(true, WebServiceText.SuccessfullyCreatedFolder);
            }, null);
        }

        /// <summary>
        /// Exports a set of Analysis Services resources.
        /// </summary>
        [WebMethod]
        [SoapHeader("SoapHeader")]
        public DataWebServiceResult ExportResources(string[] resourcePaths, bool followReferences, bool encrypt)
        {
            // Every path must belong to an organization the current user can administer. The first
            // path that fails this check ends the call with an insufficient-permission result,
            // before any path is resolved.
            return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
            {
                foreach (var rawPath in resourcePaths)
                {
                    var path = _resourcePathFactory.Build(rawPath, null);
                    if (!GarmeFen.Core.Security.SecurityService.CanPerform(path.Organization, OrganizationPermissionAction.Administer, GarmeFen.Core.Security.User.CurrentUser))
                        return new DataWebServiceResult(false, ExportText.Message_InsufficientPermissionToExport, null);
                }

                // Paths that do not resolve are dropped silently. For example, with three paths of
                // which one is unknown, the other two are exported.
                var resourceIds = resourcePaths
                    .Select(rawPath => _resourcePathLoader.ResolvePath(rawPath, Organization.Current))
                    .Where(id => id.HasValue)
                    .Select(id => id.Value)
                    .ToList();

                // The call fails only when no path resolves at all, and it then returns an empty
                // byte array rather than null.
                if (resourceIds.None())
                {
                    return new DataWebServiceResult(false, WebServiceText.NoResourcesFound, new byte[0]);
                }

                // followReferences decides whether supporting resources are included along with
                // descendants.
                var set = CreateDisconnectedResourceSet(resourceIds, followReferences);

                var resourceExporter = new ResourceExporter(_serializer, _sensitiveInfoCleaner);
                // Any exception is turned into a failure result by the handler below, with null
                // data.
                return new DataWebServiceResult(true, null, resourceExporter.Export(set, false, ExportVersion.Latest));
            }, ex => new DataWebServiceResult(false, ex, null));
        }
        
        /// <summary>
        /// Exports a single Analysis Services resources as a system resource.
        /// </summary>
        [WebMethod]
        [SoapHeader("SoapHeader")]
        public DataWebServiceResult ExportResourceAsSystem(string resourcePath, Guid parentSystemFolderId)
        {
            // Copies one resource as a system resource under the given parent folder and returns
            // its serialized XML bytes. The permission check and path resolution work as in
            // ExportResources.
            return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
            {
                var path = _resourcePathFactory.Build(resourcePath, null);
                if (!GarmeFen.Core.Security.SecurityService.CanPerform(path.Organization, OrganizationPermissionAction.Administer, GarmeFen.Core.Security.User.CurrentUser))
                    return new DataWebServiceResult(false, ExportText.Message_InsufficientPermissionToExport, null);

                var resourceId = _resourcePathLoader.ResolvePath(resourcePath, Organization.Current);

                if (!resourceId.HasValue)
                {
                    return new DataWebServiceResult(false, WebServiceText.NoResourcesFound, new byte[0]);
                }

                // References are not followed, and Single throws unless the set holds exactly one
                // resource.
                var set = CreateDisconnectedResourceSet(resourceId.ToEnumerableOrEmpty(), false);
                var resource = set.Resources.Single();

                // These changes apply only to the copy in the disconnected set. A fresh Id keeps
                // the copy from sharing the source resource's Id, and the created and modified
                // users are set to "System".
                resource.Properties.SystemResource = true;
                resource.Parent = _resourceService.GetResourceForRead(parentSystemFolderId);
                resource.Properties.Id = Guid.NewGuid();
                resource.Properties.CreatedBy = new User { Name = "System" };
                resource.Properties.ModifiedBy = new User { Name = "System" };

                // The XML is written into memory. Closing the writer before ToArray flushes its
                // buffered output, and reading the array first could return truncated bytes.
                using (var ms = new MemoryStream())
                {
                    using (XmlWriter w = XmlWriter.Create(ms))
                    {
                        using (XmlReader reader = resource.Serialize().CreateReader())
                        {
                            w.WriteNode(reader, false);
                            w.Close();
                            return new DataWebServiceResult(true, null, ms.ToArray());
                        }
                    }
                }
            }, ex => new DataWebServiceResult(false, ex, null));
        }

        [WebMethod]
        [SoapHeader("SoapHeader")]
        public ResourceListWebServiceResult ListResources(string folderPath)
        {
            // Lists the child resources of a folder. A path that does not resolve, or that
            // resolves to a non-folder (which the cast in GetResource turns into null), fails with
            // the CannotFindResource message.
            return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
            {
                var getResourceResult = GetResource<Folder>(folderPath);

                if (getResourceResult.Result != null)
                {
                    return new ResourceListWebServiceResult(false, getResourceResult.Result.Message, Enumerable.Empty<ResourceInfo>());
                }

                // Each child's properties become one ResourceInfo.
                var infos = getResourceResult.Resource.GetChildResourceProperties().Select(r => new ResourceInfo(r));

                return new ResourceListWebServiceResult(true, null, infos);
            }, message => new ResourceListWebServiceResult(false, message, null));
        }

        [WebMethod]
        [SoapHeader("SoapHeader")]
        public ResourceValidationListWebServiceResult ValidateResources(string resourcePath)
        {
            // Validates either a single resource or the children of a folder, and returns only the
            // resources that have a non-empty error message.
            return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
            {
                var getResourceResult = GetResource<Resource>(resourcePath);

                if (getResourceResult.Result != null)
                {
                    return new ResourceValidationListWebServiceResult(false, getResourceResult.Result.Message, Enumerable.Empty<ResourceValidationResult>());
                }

                // The ids collected here feed the error checker through a provider that exposes
                // them as resource references.
                var errorChecker = new ResourceErrorChecker(new DirectValidationResourceProvider(GetResourcesFromFolderOrSingleResource(getResourceResult).Select(r => r.Id)).ResourceReferences);
                // Entries whose message is empty count as valid and are filtered out. Each
                // remaining reference and message pair becomes one ResourceValidationResult.
                var validationResults = errorChecker.BuildErrorMap(false).Where(r => r.Value.IsNotEmpty()).Select(CreateValidationResult);

                return new ResourceValidationListWebServiceResult(true, null, validationResults);
            }, message => new ResourceValidationListWebServiceResult(false, message, null));
        }

        /// <summary>
        /// Looks the path up in the current organization. When nothing is found, the helper creates
        /// the folder. Otherwise the resource is reloaded for writing by Id, and the cast yields
        /// null when the path names a non-folder.
        /// </summary>
        private Folder GetOrCreateDestinationFolder(string folderPath)
        {
            var resourceForRead = _resourcePathLoader.GetResourceForRead(folderPath, Organization.Current);

            if (resourceForRead == null)
            {
                return WebServiceResourcePathHelper.CreateFolderIfNotExists(_resourceRepository, folderPath);
            }

            return _resourceService.GetResourceForWrite(resourceForRead.Id) as Folder;
        }

        /// <summary>
        /// Copies the reference's name, Id, folder path and type name, and uses the error message
        /// as Status.
        /// </summary>
        private static ResourceValidationResult CreateValidationResult(KeyValuePair<IResourceReference, string> error)
        {
            return new ResourceValidationResult { Name = error.Key.Name.Value, Id = error.Key.Id, ResourcePath = error.Key.ResourceForRead.FolderPath, Type = error.Key.ResourceTypeName, Status = error.Value };
        }

        private static IEnumerable<ResourceProperties> GetResourcesFromFolderOrSingleResource(GetResourceResult<Resource> getResourceResult)
        {
            // When we pass in a folder we assume we would like to validate all the resources underneath it.
            // When, for some reason, we pass in a server or query instead of a folder we would like to validate just it. Passing in a report or chart is also possible, but less likely.
            var folder = getResourceResult.Resource as Folder;

            // A non-folder resource is wrapped as a one-element sequence of its own properties.
            return
                folder == null
                    ? getResourceResult.Resource.Properties.ToEnumerableOrEmpty()
                    : folder.GetChildResourceProperties();
        }

        /// <summary>
        /// Carries a lookup outcome. Result stays null on success and holds a failure result
        /// otherwise, so callers must test Result before using Resource.
        /// </summary>
        private class GetResourceResult<T> where T : class
        {
            public Guid Id { get; set; }
            public T Resource { get; set; }
            public WebServiceResult Result { get; set; }
        }

        [WebMethod]
        [SoapHeader("SoapHeader")]
        public WebServiceResult CreateDataSource(string folderPath, string resourceName, string analysisServicesServer, string defaultCube, bool alwaysConnectAsSpecifiedUser, bool runQueryAsLoggedInUser, bool applicationPoolServiceAccount, string domain, string userName, string password)
        {
            // Checks the request in order: a name is present, the folder path resolves, the
            // resource is exactly of type Folder, and no resource with that name is already in the
            // folder. Only then does it fill in and save a new OLAP data source.
            return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
            {
                if (resourceName.IsNullOrEmpty())
                {
                    return new WebServiceResult(false, WebServiceText.YouMustProvideAResourceName);
                }

                var folder = _resourcePathLoader.GetResourceForRead(folderPath, Organization.Current);

                if (folder == null)
                {
                    return new WebServiceResult(false, WebServiceText.CannotFindResource.FormatWith(folderPath));
                }

                // The exact-type comparison also rejects subclasses of Folder, which an is or as
                // test would let through.
                if (folder.GetType() != typeof(Folder))
                {
                    return new WebServiceResult(false, WebServiceText.CannotFindFolder.FormatWith(folderPath));
                }

                // The data source object is created before the duplicate check and is discarded if
                // the name is already taken.
                var dataSource = StaticResourceFactory.Create<OlapDataSource>();

                // The duplicate check goes through the insecure service, looking up the name
                // inside the folder's Id.
                if (_insecureResourceService.GetResourceForRead(folder.Id, resourceName) != null)
                {
                    return new WebServiceResult(false, WebServiceText.DataSource0AlreadyExists.FormatWith(resourceName));
                }

                dataSource.Name = new GarmeFen.Core.Localization.LocalizableString(resourceName);
                dataSource.Parent = folder;
                dataSource.Server = analysisServicesServer;
                dataSource.DefaultCatalog = defaultCube;

                // Credentials are set only for a specified account that is not the application
                // pool account. runQueryAsLoggedInUser counts only in this branch, and in the else
                // branch all credential arguments are ignored.
                if (alwaysConnectAsSpecifiedUser)
                {
                    dataSource.ConnectAsAccount = AnalysisServicesLoginType.Specify;

                    if (!applicationPoolServiceAccount)
                    {
                        dataSource.ImpersonationCredentials.Domain = domain;
                        dataSource.ImpersonationCredentials.UserName = userName;
                        dataSource.ImpersonationCredentials.Password = password;
                    }

                    dataSource.RunQueryAsCurrentUser = runQueryAsLoggedInUser;
                }
                else
                {
                    dataSource.ConnectAsAccount = AnalysisServicesLoginType.CurrentUser;
                }

                // The save uses the Amend revision mode, as the other saves in this class do.
                _resourceRepository.SaveOrCreate(dataSource, ResourceRevision.Amend);

                return new WebServiceResult(true, WebServiceText.SuccessfullyCreatedDataSource.FormatWith(folderPath, resourceName));
            }, null);
        }

        [WebMethod]
        [SoapHeader("SoapHeader")]
        public WebServiceResult DeleteResource(string resourcePath)
        {
            // Resolves the path in the current organization and deletes the resource it finds, or
            // reports CannotFindResource when nothing is found.
            return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
            {
                var resourceForWrite = _resourcePathLoader.GetResourceForRead(resourcePath, Organization.Current);

                if (resourceForWrite == null)
                {
                    return new WebServiceResult(false, WebServiceText.CannotFindResource.FormatWith(resourcePath));
                }

                _resourceRepository.Delete(resourceForWrite);

                return new WebServiceResult(true, WebServiceText.Resource0SuccessfullyDeleted.FormatWith(resourcePath));
            }, null);
        }
        
        [WebMethod]
        [Obsolete("Use MapConnection instead")]
        [SoapHeader("SoapHeader")]
        public WebServiceResult ResetConnections(string dataSourcePath, string server, string defaultCube)
        {
            // Changes the data source's server and default cube when given, then repoints every
            // dependent resource's connections at it. The dependents are reset even when both
            // arguments are empty.
            return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
            {
                Guid? dataSourceId = _resourcePathLoader.ResolvePath(dataSourcePath, Organization.Current);

                if (!dataSourceId.HasValue)
                {
                    return new WebServiceResult(false, WebServiceText.CannotFindResource.FormatWith(dataSourcePath));
                }

                var dataSourceResource = _resourceService.GetResourceForWrite(dataSourceId.Value) as OlapDataSource;

                if (dataSourceResource == null)
                {
                    return new WebServiceResult(false, WebServiceText.CannotFindDataSource0.FormatWith(dataSourcePath));
                }

                if (server.IsNotEmpty())
                {
                    dataSourceResource.Server = server;
                }

                if (defaultCube.IsNotEmpty())
                {
                    dataSourceResource.DefaultCatalog = defaultCube;
                }

                // The data source is saved only when at least one of its fields changed.
                if (server.IsNotEmpty() || defaultCube.IsNotEmpty())
                {
                    _resourceRepository.SaveOrCreate(dataSourceResource, ResourceRevision.Amend);
                }

                ResetDependentResourceConnections(dataSourceResource);

                return new WebServiceResult(true, WebServiceText.ConnectionsSuccessfullyReset);
            }, null);
        }

        /// <summary>
        /// Repoints the cube connections of the data source's dependents that the current user may
        /// manage. Each distinct connection key is mapped to the data source's server and default
        /// catalog, while the key's cube name is kept.
        /// </summary>
        private void ResetDependentResourceConnections(OlapDataSource dataSource)
        {
            IEnumerable<Resource> allDependentResources;

            // Dependents are gathered under the system user so that none are hidden by the
            // caller's rights. ToList runs the clones inside this scope, so they stay usable after
            // it ends.
            using (new SystemUserContext())
            {
                allDependentResources = dataSource.GetDependentResourcesAsSystem(false).Select(r => r.Clone()).ToList();
            }
            
            // The current user's manage permission is applied only after the system-level
            // gathering, and resources without cube connections are dropped.
            var resourcesWithConnections = allDependentResources.Where(resource => GarmeFen.Core.Security.SecurityService.CanManageResources(resource, GarmeFen.Core.Security.User.CurrentUser)).OfType<IHasCubeConnections>().ToList();

            // Distinct works on keys, so one mapping call is made per key. For example, two
            // resources on key K1 and one on K2 produce two calls.
            var distinctConnections = resourcesWithConnections.SelectMany(r => r.Connections).Select(c => c.Key()).Distinct();

            foreach (ConnectionKey oldConnectionKey in distinctConnections)
            {
                // The lambda below captures this per-iteration copy of the key.
                ConnectionKey localOldConnectionKey = oldConnectionKey;

                var resources = resourcesWithConnections.Where(r => r.Connections.Any(c => localOldConnectionKey.Equals(c.Key())));

                // The cube name comes from the old key, while the server and catalog come from the
                // data source.
                ICubeConnectionInfo cubeConnectionInfo = new CubeConnectionInfo(OlapServerConnectionInfo.Create(dataSource), dataSource.DefaultCatalog, oldConnectionKey.CubeName);

                DataSourceMapper.MapConnectionsAndSave(resources.Cast<Resource>(), oldConnectionKey, cubeConnectionInfo, _resourceRepository);
            }
        }

        [WebMethod]
        [SoapHeader("SoapHeader")]
        public WebServiceResult MapConnection(string resourcePath, string newDataSourcePath, string newDatabase, string newCube)
        {
            // Repoints a single resource's cube connection to the given database and cube. It uses
            // the named data source's server, or keeps the current server when no data source path
            // is given, and then saves the resource.
            return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
            {
                Guid? dataSourceId = _resourcePathLoader.ResolvePath(resourcePath, Organization.Current);

                if (!dataSourceId.HasValue)
                {
                    return new WebServiceResult(false, WebServiceText.CannotFindResource.FormatWith(resourcePath));
                }

                Resource resourceForWrite = _resourceService.GetResourceForWrite(dataSourceId.Value);

                if (resourceForWrite == null)
                {
                    return new WebServiceResult(false, WebServiceText.CannotFindResource.FormatWith(resourcePath));
                }

                // Only resources that implement IRequiresACubeConnection can be mapped. Any other
                // resource gets the NoMappableDataSource failure.
                var cubeConnectionResource = resourceForWrite as IRequiresACubeConnection;

                if (cubeConnectionResource == null)
                {
                    return new WebServiceResult(false, WebServiceText.NoMappableDataSource.FormatWith(resourcePath));
                }

                IServerConnectionInfo serverConnectionInfo;

                if (newDataSourcePath.IsNotEmpty())
                {
                    serverConnectionInfo = GetServerConnectionInfo(newDataSourcePath);

                    if (ServerConnectionInfo.IsNull(serverConnectionInfo))
                    {
                        return new WebServiceResult(false, WebServiceText.CannotFindDataSource0.FormatWith(newDataSourcePath));
                    }
                }
                else
                {
                    serverConnectionInfo = cubeConnectionResource.Connection.ServerConnectionInfo;
                }

                // The key of the current connection identifies which connection MapConnection
                // replaces.
                ConnectionKey connectionKey = cubeConnectionResource.Connection.Key();

                // newDatabase and newCube are passed as given, including when they are empty.
                ICubeConnectionInfo cubeConnectionInfo = new CubeConnectionInfo(serverConnectionInfo, newDatabase, newCube);

                DataSourceMapper.MapConnection(resourceForWrite, connectionKey, cubeConnectionInfo);

                _resourceRepository.SaveOrCreate(resourceForWrite, ResourceRevision.Amend);

                return new WebServiceResult(true, WebServiceText.ConnectionsSuccessfullyReset);
            }, null);
        }

        [WebMethod]
        [SoapHeader("SoapHeader")]
        public WebServiceResult ClearQueue()
        {
            // Empties the whole work queue and reports success with the text "True".
            return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
            {
                _workQueue.RemoveAllItems();
                return new WebServiceResult(true, bool.TrueString);
            }, null);
        }

        [WebMethod]
        [SoapHeader("SoapHeader")]
        public WebServiceResult TestAllPublications(string userName)
        {
            // Looks up the user by name, then enqueues publication tests for that user. The
            // returned count, the user's name and the user's active email fill the success
            // message.
            return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
            {
                var user = GarmeFen.Core.Security.User.UserFromStore(userName);
                if (user == null)
                {
                    return new WebServiceResult(false, WebServiceText.CouldNotFindUserGroup.FormatWith(userName));
                }

                int itemsCount = PublicationRuleHelper.TestAllPublications(_publicationRulePublisher, user);

                return new WebServiceResult(true, WebServiceText.AllPublicationsEnqueued.FormatWith(itemsCount, user.Name, user.ActiveEmail));
            }, null);
        }

        [WebMethod]
        [SoapHeader("SoapHeader")]
        public WebServiceResult Exists(string resourcePath)
        {
            // Success mirrors existence here: a path that does not resolve yields false with the
            // text "False", not an error message.
            return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
            {
                return GetResourceId(resourcePath) == Guid.Empty
                    ? new WebServiceResult(false, bool.FalseString)
                    : new WebServiceResult(true, bool.TrueString);
            }, null);
        }
        
        // Evaluates the KPI and returns its formatted results.
        [WebMethod]
        [SoapHeader("SoapHeader")]
        public KpiWebServiceResult ExecuteKpi(string resourcePath)
        {
            // A path that does not resolve becomes Guid.Empty. Any lookup that does not produce a
            // Kpi gives null through the cast and the CannotFindResource failure.
            return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
            {
                Guid resourceId = GetResourceId(resourcePath);

                var kpi = _resourceService.GetResourceForRead(resourceId) as Kpi;

                if (kpi == null)
                {
                    return KpiWebServiceResult.Failure(WebServiceText.CannotFindResource.FormatWith(resourcePath));
                }

                IKpiRenderable evaluationResult = kpi.Evaluate();

                // The result carries the formatted values of the actual, previous and target pins,
                // plus the formatted values of every other pin.
                return new KpiWebServiceResult(evaluationResult.Actual.FormattedValue, evaluationResult.Previous.FormattedValue, evaluationResult.Target.FormattedValue, evaluationResult.OtherPins.Select(pin => pin.Value.FormattedValue));
            }, null);
        }

        [WebMethod]
        [SoapHeader("SoapHeader")]
        public DataWebServiceResult CreateResourceSearchMetadata(XElement[] xmlResources, string embeddedResourcePath)
        {
            // Loads each XML element as a resource, builds its search metadata, and checks the ids
            // for duplicates before anything is added. It returns the combined
            // ListOfSearchMetadata document as bytes.
            return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
            {
                // The query is deferred, so each enumeration below loads the resources and builds
                // their metadata again.
                var enumerable = xmlResources.Select(x =>
                {
                    return GetSearchMetadata(Resource.LoadResource(x), embeddedResourcePath);
                });

                var valid = new XDocument(new XElement("ListOfSearchMetadata"));

                // The duplicate check runs before the document is filled. A duplicate throws
                // InvalidOperationException, which the handler below turns into a failure result.
                AssertThatIdsAreUnique(enumerable);
                
                enumerable.ForEach(valid.Root.Add);

                using (var ms = new MemoryStream())
                {
                    using (XmlWriter w = XmlWriter.Create(ms))
                    {
                        using (XmlReader reader = valid.CreateReader())
                        {
                            // As in ExportResourceAsSystem, the writer is closed before ToArray so
                            // that all buffered output is in the array.
                            w.WriteNode(reader, false);
                            w.Close();
                            return new DataWebServiceResult(true, null, ms.ToArray());
                        }
                    }
                }
            }, message => new DataWebServiceResult(false, message, null));
        }

        private static void AssertThatIdsAreUnique(IEnumerable<XElement> resources)
        {
            // Reads the Id attribute from each element's properties element and keeps the ids that
            // occur more than once. For example, ids A, B and A yield the list [A].
            var duplicateIds = resources.Select(r => ResourceXml.GetPropertiesElement(r).AttributeValue("Id")).GroupBy(id => id).Where(g => g.CountExceeds(1)).Select(g => g.Key).ToList();

            if (duplicateIds.Any())
            {
                // The message has one line per duplicate Id, in braced B format, followed by the
                // names that share that Id, joined with commas.
                var duplicatesList = resources.Select(ResourceXml.GetResourceProperties).GroupBy(r => r.Id).Where(rs => rs.CountExceeds(1)).Select(rs => rs.Key.ToString("B") + ": " + rs.Select(r => r.Name.Value).Join(", ")).Join(Environment.NewLine);
                throw new InvalidOperationException("Duplicate resource IDs detected:\n" + duplicatesList);
            }
        }

        private static XElement GetSearchMetadata(Resource resource, string embeddedResourcePath)
        {
            // Joins the embedded path and the resource name with exactly one dot and appends
            // ".xml". For example, "Res.Dir" and "Res.Dir." both become "Res.Dir.Sales.xml" for a
            // resource named Sales.
            return SystemResourceUpgrader.ResourceSearchMetadata(embeddedResourcePath + (embeddedResourcePath.EndsWith(".", StringComparison.Ordinal) ? "" : ".") + resource.Name.Value + ".xml", resource);
        }

        /// <summary>
        /// Returns the ServerConnectionInfo.Null sentinel instead of null when the path does not
        /// resolve, so callers test the result with ServerConnectionInfo.IsNull. Because resolution
        /// uses Organization.Current, any organization override in effect applies.
        /// </summary>
        private IServerConnectionInfo GetServerConnectionInfo(string dataSourcePath)
        {
            Guid? dataSourceId = _resourcePathLoader.ResolvePath(dataSourcePath, Organization.Current);

            if (!dataSourceId.HasValue)
            {
                return ServerConnectionInfo.Null;
            }

            return _connectionProvider.GetServerConnectionInfo(dataSourceId.Value);
        }

        private static DisconnectedResourceSet CreateDisconnectedResourceSet(IEnumerable<Guid> resourceIds, bool followReferences)
        {
            // Without followReferences only the resources and their descendants are prepared, and
            // with it supporting resources are added as well.
            IPreparedResourceSet resourceSet =
                !followReferences
                    ? (IPreparedResourceSet)new WithDescendantsPreparedResourceSet(resourceIds)
                    : new WithSupportingAndDescendantsPreparedResourceSet(resourceIds);

            return new DisconnectedResourceSet(resourceSet);
        }

        /// <summary>
        /// Uses Guid.Empty as the not-found sentinel, and callers compare against it. Once HasValue
        /// is true, GetValueOrDefault equals Value.
        /// </summary>
        private Guid GetResourceId(string resourcePath)
        {
            Guid? dataSourceId = _resourcePathLoader.ResolvePath(resourcePath, Organization.Current);

            if (!dataSourceId.HasValue)
            {
                return Guid.Empty;
            }

            return dataSourceId.GetValueOrDefault();
        }

        /// <summary>
        /// Resolves the path, loads the resource for writing, and casts it to T. An unresolved path
        /// and a resource that is not a T both set Result to the same CannotFindResource failure.
        /// </summary>
        private GetResourceResult<T> GetResource<T>(string path) where T : class
        {
            GetResourceResult<T> getResourceResult =
                new GetResourceResult<T>
                {
                    Id = _resourcePathLoader.ResolvePath(path, Organization.Current) ?? Guid.Empty
                };

            if (getResourceResult.Id == Guid.Empty)
            {
                getResourceResult.Result = new WebServiceResult(false, WebServiceText.CannotFindResource.FormatWith(path));

                return getResourceResult;
            }

            getResourceResult.Resource = _resourceService.GetResourceForWrite(getResourceResult.Id) as T;

            if (getResourceResult.Resource == null)
            {
                getResourceResult.Result = new WebServiceResult(false, WebServiceText.CannotFindResource.FormatWith(path));

                return getResourceResult;
            }

            return getResourceResult;
        }
    }
}
