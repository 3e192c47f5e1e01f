/*
 * Wraps a ResourceService web-service proxy with console-style commands for importing, exporting,
 * uploading, listing, validating and deleting server resources. Most commands pass a proxy call to
 * Execute, which throws InvalidOperationException when the result reports failure and writes the
 * server message to the trace listener when it succeeds. The export paths write files locally: a
 * recursive mirror of a folder tree, and a "system" export that rewrites an existing XML file
 * while keeping its Id and UniqueId and replacing upload-user details. Search metadata is rebuilt
 * from the XML files in a local folder. Compare imports two files into fixed server folders and
 * launches a comparison URL. Dispose releases the proxy, after which no member can be used.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;
using GarmeFen.Client.com.alvazo.bi.webservices.v60.resource;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Text;

namespace GarmeFen.Client
{
    public class ResourceManagement : IDisposable
    {
        private const String ResourceServiceRelativeUrl = "/WebServices/v60/ResourceService.asmx";
        /// <summary>
        /// Marker searched for in EmbeddedResourceName; the value is cut just after it.
        /// </summary>
        private const String SystemContentFolder = "SystemContent.";
        /// <summary>
        /// Both the file name (without extension) of the local metadata file and the element name
        /// that carries EmbeddedResourceName.
        /// </summary>
        private const String SearchMetadataName = "SearchMetadata";

        /// <summary>
        /// Set to null by Dispose, so no member may be called afterwards.
        /// </summary>
        private ResourceService _rs;
        private readonly TraceListener _traceListener;

        public ResourceManagement(String url, CookieContainer cookies, TraceListener traceListener)
        {
            // The cookie container is the caller's, so cookies already in it are sent to the
            // service and cookies the service sets land in it.
            _rs = new ResourceService { UseDefaultCredentials = true, Url = url + ResourceServiceRelativeUrl, CookieContainer = cookies };
            _traceListener = traceListener;
        }

        public void SetSecurityHeader(String userName, String password)
        {
            // The header is attached to every later call on this proxy.
            _rs.WebServiceSecurityHeaderValue = new WebServiceSecurityHeader { UserName = userName, Password = password };
        }

        /// <summary>
        /// Wrapped calls may do extra work before returning their result, such as writing a file,
        /// and that work runs before the success check.
        /// </summary>
        public void Execute(Func<WebServiceResult> method)
        {
            var result = method.Invoke();
            if (!result.Success)
            {
                throw new InvalidOperationException(result.Message);
            }

            _traceListener.WriteLine(result.Message);
        }

        public void ImportResources(String folderPath, String importFilePath, String dataSourcePath)
        {
            if (!File.Exists(importFilePath))
            {
                _traceListener.WriteLine(ClientText.FileNotFound);
            }
            var importData = File.ReadAllBytes(importFilePath);
            // The file is sent as Base64 text, unlike UploadResource, which passes raw bytes.
            Execute(() => _rs.ImportResources(folderPath, Convert.ToBase64String(importData), dataSourcePath));
        }

        /// <summary>
        /// A new settings object on every access; four-space indentation, no XML declaration, and
        /// newlines inside text written as character entities.
        /// </summary>
        private static XmlWriterSettings PrettyPrintXmlSettings =>
            new XmlWriterSettings
            {
                NewLineHandling = NewLineHandling.Entitize,
                NewLineOnAttributes = false,
                NewLineChars = Environment.NewLine,
                Indent = true,
                IndentChars = "    ",
                OmitXmlDeclaration = true
            };

        public void ExportResources(String resourceName, String exportFilePath, Boolean followReferences, Boolean encrypt)
        {
            Execute(() =>
            {
                var webServiceResult = _rs.ExportResources(new[] { resourceName }, followReferences, encrypt);
                // The file is written only when the service succeeds; Execute then throws on
                // failure or logs the message.
                if (webServiceResult.Success)
                {
                    File.WriteAllBytes(exportFilePath, webServiceResult.Data);
                }
                return webServiceResult;
            });
        }

        /// <summary>
        /// Mirrors a folder: subfolders become directories and other items become one ".pelvazo" file
        /// each. Item failures are logged and the loop continues; a failed listing is logged and
        /// ends that branch.
        /// </summary>
        public void ExportResourcesForSourceControl(String folderPath, String exportFilePath)
        {
            var listResourcesResult = _rs.ListResources(folderPath);
            if (!listResourcesResult.Success)
            {
                _traceListener.WriteLine(listResourcesResult.Message);
                return;
            }
            // Creates the whole directory path, and does nothing if it already exists.
            Directory.CreateDirectory(exportFilePath);

            foreach (var resource in listResourcesResult.ResourceInfo)
            {
                if (resource.Type == "Folder")
                {
                    // Subfolders are recursed by Id string, so their items are later addressed as
                    // "{id}/{name}" rather than by full path.
                    ExportResourcesForSourceControl(resource.Id.ToString(), AppendFilePath(exportFilePath, resource));
                    continue;
                }
                var destination = AppendResourcePath(folderPath, resource);
                // Each item is exported on its own without following references or encrypting, and
                // its outcome is logged before the next item.
                var exportResult = ExportSingleResource(destination, AppendExportFilePath(exportFilePath, resource));
                LogExportResult(exportResult, destination);
            }
        }

        public void ExportResourceAsSystem(String resourceName, String parentSystemFolderId, String exportFilePath)
        {
            // Example: exportFilePath "C:\out" and resourceName "Org/Folder/Item" target
            // "C:\out\Item.xml"; if that file does not exist, nothing is requested and a failure
            // is logged.
            var systemContentFilename = AppendSystemExportFilePath(exportFilePath, resourceName);
            var webServiceResult = !File.Exists(systemContentFilename) ?
                new DataWebServiceResult { Message = $"Existing file '{systemContentFilename}' not found.", Success = false} :
                UpdateResourceAndExport(resourceName, parentSystemFolderId, systemContentFilename);
            LogExportResult(webServiceResult, resourceName);
        }

        private DataWebServiceResult UpdateResourceAndExport(String resourceName, String parentSystemFolderId, String systemContentFilename)
        {
            // Guid.Parse throws for a parent id that is not a GUID; the existing file is read only
            // after the service reports success.
            var result = _rs.ExportResourceAsSystem(resourceName, Guid.Parse(parentSystemFolderId));
            if (result.Success)
            {
                var existingElement = XElement.Load(systemContentFilename);
                var existingProperties = GetPropertiesNode(existingElement);
                UpdateIdsAndWriteNewSystemResource(result.Data, existingProperties, systemContentFilename);
            }
            return result;
        }

        private static void UpdateIdsAndWriteNewSystemResource(Byte[] data, XElement existingProperties, String systemContentFilename)
        {
            // The returned bytes must be well-formed XML; the existing file is overwritten with
            // the pretty-printed result.
            using (var memoryStream = new MemoryStream(data))
            {
                var element = XElement.Load(memoryStream);
                UpdateIds(existingProperties, element);
                RemoveUserInformation(element);
                using (var writer = XmlWriter.Create(systemContentFilename, PrettyPrintXmlSettings))
                {
                    element.WriteTo(writer);
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Copies identity from the existing file so the rewritten resource keeps its Id and
        /// UniqueId; both Properties nodes must carry these attributes.
        /// </summary>
        private static void UpdateIds(XElement existingProperties, XElement root)
        {
            var newResourceProperties = GetPropertiesNode(root);
            newResourceProperties.Attribute("Id").Value = existingProperties.Attribute("Id").Value;
            newResourceProperties.Attribute("UniqueId").Value = existingProperties.Attribute("UniqueId").Value;
        }

        private static void RemoveUserInformation(XElement root)
        {
            // Matched by local name, so any namespace is accepted.
            var updateByElements = root.Descendants().Where(n => n.Name.LocalName == "UploadBy");
            foreach (var xElement in updateByElements)
            {
                // RemoveAll drops every attribute and child, leaving only Name="System".
                xElement.RemoveAll();
                var existingSystemAttribute = new XAttribute("Name", "System");
                xElement.Add(existingSystemAttribute);
            }
        }

        private static XElement GetPropertiesNode(XElement element)
        {
            // Single throws unless exactly one Properties element exists among the descendants.
            return element.Descendants().Single(n => n.Name.LocalName == "Properties");
        }

        private DataWebServiceResult ExportSingleResource(String resourcePath, String exportFilePath)
        {
            // A failed write is turned into a failed result, so the folder loop logs it and goes
            // on with the next item.
            var exportResult = _rs.ExportResources(new[] { resourcePath }, followReferences: false, encrypt: false);
            if (exportResult.Success)
            {
                try
                {
                    File.WriteAllBytes(exportFilePath, exportResult.Data);
                }
                catch (Exception ex)
                {
                    exportResult.Message = ex.Message;
                    exportResult.Success = false;
                }
            }
            return exportResult;
        }

        private void LogExportResult(DataWebServiceResult exportResult, String resourcePath)
        {
            // Example: a successful export logs "True: Folder/Item"; a failed one also logs the
            // failure message on the next line.
            _traceListener.WriteLine(exportResult.Success + ": " + resourcePath);
            if (!exportResult.Success)
            {
                _traceListener.WriteLine(exportResult.Message);
            }
        }

        private static String AppendExportFilePath(String exportFilePath, ResourceInfo resource)
        {
            return AppendFilePath(exportFilePath, resource) + ".pelvazo";
        }

        private static String AppendFilePath(String exportFilePath, ResourceInfo resource)
        {
            // Example: a resource named "A/B" becomes file "A-B"; invalid path characters in the
            // directory part are replaced the same way.
            var fileName = resource.Name;
            Path.GetInvalidFileNameChars().ForEach(c => fileName = fileName.Replace(c, '-'));
            Path.GetInvalidPathChars().ForEach(c => exportFilePath = exportFilePath.Replace(c, '-'));

            return Path.Combine(exportFilePath, fileName);
        }

        private static String AppendResourcePath(String folderPath, ResourceInfo resource)
        {
            // Uses "/" as the separator, whatever folderPath is (a path or an Id).
            return folderPath + "/" + resource.Name;
        }

        private static String AppendSystemExportFilePath(String exportFilePath, String resourcePath)
        {
            // Only the text after the last "/" is used; a value without "/" is used whole.
            var resourceName = resourcePath.Split('/').Last();
            return Path.Combine(exportFilePath, resourceName) + ".xml";
        }

        private static void WriteBinaryToXmlFile(String exportFilePath, Byte[] data)
        {
            // Copies the XML node by node, so the file is re-indented with the pretty-print
            // settings; the data must be XML.
            using (var memoryStream = new MemoryStream(data))
            using (var reader = XmlReader.Create(memoryStream))
            using (var writer = XmlWriter.Create(exportFilePath, PrettyPrintXmlSettings))
            {
                writer.WriteNode(reader, false);
                writer.Close();
            }
        }

        public void UploadResource(String folderPath, String importFilePath, String dataSourcePath, String database = null, String cube = null)
        {
            if (!File.Exists(importFilePath))
            {
                _traceListener.WriteLine(ClientText.FileNotFound);
            }
            var importData = File.ReadAllBytes(importFilePath);
            // database and cube default to null when not given.
            Execute(() => _rs.UploadResource(folderPath, importData, dataSourcePath, database, cube));
        }

        public void CreateFolder(String folderPath)
        {
            Execute(() => _rs.CreateFolder(folderPath));
        }

        public void ValidateResources(String resourceName)
        {
            // Unlike Execute, success writes one line per result instead of the service message.
            var result = _rs.ValidateResources(resourceName);
            if (!result.Success)
            {
                throw new InvalidOperationException(result.Message);
            }
            foreach (var r in result.ResourceValidationResult)
            {
                // One pipe-separated line per validated resource: Id, Name, ResourcePath, Type,
                // Status.
                _traceListener.WriteLine($"{r.Id}|{r.Name}|{r.ResourcePath}|{r.Type}|{r.Status}");
            }
        }

        public void ListResources(String folderPath, ResourcePropertyName propertyName)
        {
            var result = _rs.ListResources(folderPath);
            if (!result.Success)
            {
                throw new InvalidOperationException(result.Message);
            }
            Func<ResourceInfo, String> infoProperty;
            switch (propertyName)
            {
                case ResourcePropertyName.Id: infoProperty = GetResourceId; break;
                case ResourcePropertyName.Name: infoProperty = GetResourceName; break;
                case ResourcePropertyName.Type: infoProperty = GetResourceType; break;
                // Any other value, including a summary choice, prints "Id|Name|Type".
                default: infoProperty = GetResourceSummary; break;
            }

            // All lines are written as one trace entry joined by newlines.
            _traceListener.WriteLine(result.ResourceInfo.Select(infoProperty).Join(Environment.NewLine));
        }

        public void RefreshResourceSearchMetadata(String folderPath)
        {
            // Sends every local .xml file except SearchMetadata, together with a base path read
            // from the existing SearchMetadata.xml; the result is written back over that same file
            // and then logged.
            var result = _rs.CreateResourceSearchMetadata(GetResourceXml(folderPath).ToArray(), GetEmbeddedResourcePath(folderPath));
            WriteDataIfSuccess(result, AppendSystemExportFilePath(folderPath, SearchMetadataName));
            LogExportResult(result, folderPath);
        }

        private static IEnumerable<XmlElement> GetResourceXml(String filePath)
        {
            // All elements are read into one XmlDocument because the service call takes XmlElement
            // values rather than XElement.
            var document = new XmlDocument();
            var elements = new List<XmlElement>();
            foreach (var element in GetResourceXmlInPath(filePath))
            {
                using (var reader = element.CreateReader())
                {
                    elements.Add((XmlElement)document.ReadNode(reader));
                }
            }
            return elements;
        }

        private static IEnumerable<XElement> GetResourceXmlInPath(String filePath)
        {
            // Lazy: each file is loaded only when enumerated, and the name comparison is
            // case-sensitive.
            return Directory
                .EnumerateFiles(filePath, "*.xml")
                .Where(x => !Path.GetFileNameWithoutExtension(x).Equals(SearchMetadataName))
                .Select(XElement.Load);
        }

        private static String GetEmbeddedResourcePath(String folderPath)
        {
            var xml = GetSearchMetadataXml(folderPath);
            var embeddedResourceNameValue = GetEmbeddedResourceNameValue(xml);
            return ExtractResourceBasePath(embeddedResourceNameValue);
        }

        private static XElement GetSearchMetadataXml(String folderPath)
        {
            var searchMetadataFile = Directory
                .EnumerateFiles(folderPath, "*.xml")
                .FirstOrDefault(x => Path.GetFileNameWithoutExtension(x).Equals(SearchMetadataName));
            // A missing metadata file stops the refresh before any service call is made.
            if (searchMetadataFile == null)
            {
                throw new FileNotFoundException("SearchMetadata.xml could not be found.");
            }
            return XElement.Load(searchMetadataFile);
        }

        private static String GetEmbeddedResourceNameValue(XElement node)
        {
            // First throws if no SearchMetadata element exists; the attribute must be present on
            // it.
            return node.Descendants()
                .First(x => x.Name.LocalName.Equals(SearchMetadataName))
                .Attribute("EmbeddedResourceName").Value;
        }

        private static String ExtractResourceBasePath(String value)
        {
            // Example: "X.SystemContent.Y.xml" gives "X.SystemContent."; the marker is matched
            // ignoring case.
            var index = value.IndexOf(SystemContentFolder, StringComparison.OrdinalIgnoreCase);
            return value.Substring(0, index + SystemContentFolder.Length);
        }

        private static void WriteDataIfSuccess(DataWebServiceResult result, String writeFilePath)
        {
            // Mutates the passed result, so the following LogExportResult reports a local write
            // failure as a failure.
            if (result.Success)
            {
                try
                {
                    WriteBinaryToXmlFile(writeFilePath, result.Data);
                }
                catch (Exception ex)
                {
                    result.Message = ex.Message;
                    result.Success = false;
                }
            }
        }

        private static String GetResourceId(ResourceInfo resource)
        {
            return resource.Id.ToString();
        }

        private static String GetResourceName(ResourceInfo resource)
        {
            return resource.Name;
        }

        private static String GetResourceType(ResourceInfo resource)
        {
            return resource.Type;
        }

        private static String GetResourceSummary(ResourceInfo resource)
        {
            // Example output: "{id}|Name|Type".
            return GetResourceId(resource) + "|" + GetResourceName(resource) + "|" + GetResourceType(resource);
        }

        public void CreateDataSource(String folderPath, String resourceName, String analysisServicesServer, String defaultCube, Boolean alwaysConnectAsSpecifiedUser = false,
            Boolean runQueryAsLoggedInUser = false, Boolean applicationPoolServiceAccount = false, String domain = "", String userName = "", String password = "")
        {
            Execute(() => _rs.CreateDataSource(folderPath, resourceName, analysisServicesServer, defaultCube, alwaysConnectAsSpecifiedUser, runQueryAsLoggedInUser, applicationPoolServiceAccount, domain, userName, password));
        }

        public void DeleteResource(String resourceName)
        {
            Execute(() => _rs.DeleteResource(resourceName));
        }

        public void ClearQueue()
        {
            Execute(() => _rs.ClearQueue());
        }

        public void TestAllPublications(String userName)
        {
            Execute(() => _rs.TestAllPublications(userName));
        }

        public void ResetConnections(String dataSourcePath, String analysisServicesServer, String defaultCube)
        {
            Execute(() => _rs.ResetConnections(dataSourcePath, analysisServicesServer, defaultCube));
        }

        public void MapConnection(String resourceName, String dataSourcePath, String database, String cube)
        {
            Execute(() => _rs.MapConnection(resourceName, dataSourcePath, database, cube));
        }

        /// <summary>
        /// Only logs the service message; unlike Execute, it never throws on a failed result.
        /// </summary>
        public void Exists(String resourceName)
        {
            var result = _rs.Exists(resourceName);
            _traceListener.WriteLine(result.Message);
        }

        public void Compare(String server, String organizationName, String folderPath, String dataSourcePath, String fromFile, String toFile)
        {
            // Both files are imported under fixed subfolders of folderPath, inside the given
            // organization.
            var fromFolderPath = $"{folderPath}/CompareFrom";
            var toFolderPath = $"{folderPath}/CompareTo";
            ImportComparisonFile(organizationName, dataSourcePath, fromFile, fromFolderPath);
            ImportComparisonFile(organizationName, dataSourcePath, toFile, toFolderPath);
            OpenComparison(server, organizationName, fromFile, toFile, fromFolderPath, toFolderPath);
        }

        private void ImportComparisonFile(String organizationName, String dataSourcePath, String importFile, String folderPath)
        {
            var compareFolderPath = organizationName + "/" + folderPath;
            // An earlier comparison folder is deleted first, so each import starts from an empty
            // folder; a failed delete throws and stops the compare.
            if (_rs.Exists(compareFolderPath).Success)
            {
                DeleteResource(compareFolderPath);
            }
            ImportResources(compareFolderPath, importFile, dataSourcePath);
        }

        private static void OpenComparison(String server, String organizationName, String fromFile, String toFile, String fromFolderPath, String toFolderPath)
        {
            var fromResource = ResourceName(fromFile);
            var toResource = ResourceName(toFile);
            // Resource names are appended only when both files yield one; otherwise the URL points
            // at the two folders.
            if (fromResource != null && toResource != null)
            {
                fromFolderPath += "/" + fromResource.EncodeForUriQuery();
                toFolderPath += "/" + toResource.EncodeForUriQuery();
            }
            Process.Start(server + "/" + organizationName + "/Compare?from=" + fromFolderPath + "&to=" + toFolderPath);
        }

        private static String ResourceName(String resourceXmlFile)
        {
            // Loads the local import file to read the resource name; null means no disconnected
            // item element was found.
            var document = XDocument.Load(resourceXmlFile);
            var resourceElement = ResourceXml.DisconnectedItemResourceElement(document);
            return resourceElement == null ? null : ResourceXml.ResourceNameSafe(resourceElement);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(Boolean disposing)
        {
            // Only managed cleanup; after this _rs is null.
            if (disposing)
            {
                _rs.Dispose();
                _rs = null;
            }
        }

        public void UseBasicAuthentication(String userName, String password)
        {
            Execute(() => _rs.UseBasicAuthentication(userName, password));
        }
    }
}
