/*
 * Publishes a Tableau data source file to a site through the REST API. publishDataSource settles
 * the file type from the name's extension or the bytes' zip signature, and builds the tsRequest
 * XML with datasourceRequestXml. It then sends both as a multipart/mixed POST with the session
 * token, and the reply's datasource element becomes a PushedDatasource. The work is a delayed
 * async, so nothing is sent until the caller runs it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using FSharp.Data;
using FSharp.Data.Runtime;
using FSharp.Data.Runtime.BaseTypes;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace ObmeDor.Tableau.Server
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class PublishDataSource
    {
        /// <summary>
        /// The request payload: the data source's name and project, and the warehouse credentials
        /// embedded in it so the server can refresh it.
        /// </summary>
        public static string datasourceRequestXml(string name, Guid projectId, string username, string password)
        {
            // The credentials go in as attributes with embed set to true. The nesting built below
            // is tsRequest, then datasource with its name, then connectionCredentials and project
            // as its children.
            XmlElement credentials = XmlRuntime.CreateRecord<object>("connectionCredentials", new[] { Tuple.Create("name", (object)username), Tuple.Create("password", (object)password), Tuple.Create("embed", (object)true) }, Array.Empty<Tuple<string, object>>(), "");
            XmlElement project = XmlRuntime.CreateRecord<object>("project", new[] { Tuple.Create("id", (object)projectId) }, Array.Empty<Tuple<string, object>>(), "");
            XmlElement datasource = XmlRuntime.CreateRecord<object>("datasource", new[] { Tuple.Create("name", (object)name) }, new[] { Tuple.Create("connectionCredentials", (object)credentials), Tuple.Create("project", (object)project) }, "");
            XmlElement tsRequest = XmlRuntime.CreateRecord<object>("tsRequest", Array.Empty<Tuple<string, object>>(), new[] { Tuple.Create("datasource", (object)datasource) }, "");
            // XElement.ToString writes no XML declaration, so the one from
            // Extensions.XmlType.xDeclaration is put in front.
            return string.Concat(Extensions.XmlType.xDeclaration, tsRequest.XElement.ToString());
        }

        public static string publishDataSourceUrl(string server, Guid siteId)
        {
            // The siteId is written in its default hyphenated form, and the server is used as
            // given.
            return string.Format("{0}/api/2.3/sites/{1}/datasources", server, siteId.ToString());
        }

        /// <summary>
        /// Publishes the data source file under the name (its extension, .tds or .tdsx, gives the
        /// file type; a file without one is sent as .tdsx when it is a zip, else as .tds),
        /// overwriting one of the same name in the project.
        /// </summary>
        public static FSharpAsync<PushedDatasource> publishDataSource(string url, Guid siteId, Guid projectId, string authToken, byte[] datasource, string name, string username, string password)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(FSharpFunc<Unit, FSharpAsync<PushedDatasource>>.FromConverter(_ =>
            {
                // Lower-cased so that .TDS and .Tdsx count as known extensions. Path.GetExtension
                // gives an empty string when the name has none, and name must not be null.
                var extension = Path.GetExtension(name).ToLowerInvariant();
                // Zip archives begin with the bytes P and K, so two such leading bytes mark the
                // content as a packaged .tdsx. Data shorter than two bytes counts as not zipped.
                var isZip = datasource.Length > 1 && datasource[0] == (byte)'P' && datasource[1] == (byte)'K';
                // A known extension wins over the content. For example, the name Sales.v2 with zip
                // bytes has the extension .v2, so the type comes from the signature as tdsx.
                var datasourceType = extension == ".tds" || extension == ".tdsx" ? extension.Substring(1) : isZip ? "tdsx" : "tds";
                // The name keeps its own casing when its extension already matches; otherwise the
                // type is appended. So Sales.v2 becomes Sales.v2.tdsx, while Sales.TDSX stays as
                // it is.
                var fileName = extension == "." + datasourceType ? name : name + "." + datasourceType;
                // The published name drops only the final extension, so Sales.v2.tdsx is published
                // as Sales.v2.
                var request = datasourceRequestXml(Path.GetFileNameWithoutExtension(fileName), projectId, username, password);
                // A fresh hex boundary is made for each run. The same value must appear in the
                // body and in the Content-Type set below, or the parts cannot be split apart.
                var boundary = Guid.NewGuid().ToString("N");
                // The XML payload part comes first and the file part second, and the file part
                // carries the settled file name.
                var body = HttpRequestBody.NewMultipart(boundary, FSharpList<MultipartItem>.Cons(
                    MultipartItem.NewMultipartItem("request_payload", "", new MemoryStream(Encoding.UTF8.GetBytes(request))),
                    FSharpList<MultipartItem>.Cons(MultipartItem.NewMultipartItem("tableau_datasource", fileName, new MemoryStream(datasource)), FSharpList<MultipartItem>.Empty)));
                // Sets the request's content type to multipart/mixed with this run's boundary
                // before it is sent.
                var customizeRequest = FSharpFunc<HttpWebRequest, HttpWebRequest>.FromConverter(wr =>
                {
                    wr.ContentType = "multipart/mixed; boundary=" + boundary;
                    return wr;
                });
                // overwrite=true replaces a data source of the same name in the project.
                // datasourceType tells the server how to read the file part.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(
                    Http.AsyncRequestString(
                        publishDataSourceUrl(url, siteId),
                        FSharpOption<FSharpList<Tuple<string, string>>>.Some(ListModule.OfArray(new[] { Tuple.Create("overwrite", "true"), Tuple.Create("datasourceType", datasourceType) })),
                        FSharpOption<IEnumerable<Tuple<string, string>>>.Some(new[] { Tuple.Create("x-tableau-auth", authToken) }),
                        FSharpOption<string>.Some("POST"),
                        FSharpOption<HttpRequestBody>.Some(body),
                        null, null, FSharpOption<bool>.Some(true), null, null,
                        FSharpOption<FSharpFunc<HttpWebRequest, HttpWebRequest>>.Some(customizeRequest),
                        null),
                    FSharpFunc<string, FSharpAsync<PushedDatasource>>.FromConverter(responseString =>
                    {
                        // Runs on the raw reply before parsing. After that, id, contentUrl and
                        // name on the namespaced datasource element are all required, and a
                        // missing or non-Guid id fails the parse.
                        Common.errorWithInnerMessageIfError(responseString);
                        var response = XmlRuntime.GetChild(XmlElement.Create(new StringReader(responseString)), "{http://tableau.com/api}datasource");
                        var id = XmlRuntime.TryGetAttribute(response, "id");
                        var contentUrl = XmlRuntime.TryGetAttribute(response, "contentUrl");
                        var publishedName = XmlRuntime.TryGetAttribute(response, "name");
                        // The reply's contentUrl is wrapped as the RepositoryId of the result.
                        return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(new PushedDatasource(
                            TextRuntime.GetNonOptionalValue("Attribute id", TextRuntime.ConvertGuid(id), id),
                            new RepositoryId(TextRuntime.GetNonOptionalValue("Attribute contentUrl", TextRuntime.ConvertString(contentUrl), contentUrl)),
                            TextRuntime.GetNonOptionalValue("Attribute name", TextRuntime.ConvertString(publishedName), publishedName)));
                    }));
            }));
        }
    }
}
