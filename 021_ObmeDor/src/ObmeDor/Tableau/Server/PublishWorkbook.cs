/*
 * Publishes a workbook to a server's REST API as a multipart/mixed POST and reads back what the
 * server stored. workbookRequestXml builds the XML request payload and publishWorkbookUrl builds
 * the endpoint. publishWorkbookWithoutRetry puts both, along with the workbook text, into one
 * asynchronous HTTP call. It returns the stored workbook's id, content URL and name, and nothing
 * is sent until the returned async is run.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using FSharp.Data;
using FSharp.Data.Runtime;
using FSharp.Data.Runtime.BaseTypes;
namespace ObmeDor.Tableau.Server{
[CompilationMapping(SourceConstructFlags.Module)]
public static class PublishWorkbook
{
[CompilationArgumentCounts(new int[]{1,1})]
public static string workbookRequestXml(string name, Guid projectId)
{
// The payload nests as tsRequest > workbook > project, so name "Sales" gives a workbook element
// with name="Sales" and showTabs="true" that holds a project element with the project id.
XmlElement project = XmlRuntime.CreateRecord<object>("project", new Tuple<string, object>[]{Tuple.Create("id", (object)projectId)}, Array.Empty<Tuple<string, object>>(), "");
XmlElement workbook = XmlRuntime.CreateRecord<object>("workbook", new Tuple<string, object>[]{Tuple.Create("name", (object)name), Tuple.Create("showTabs", (object)true)}, new Tuple<string, object>[]{Tuple.Create("project", (object)project)}, "");
XmlElement tsRequest = XmlRuntime.CreateRecord<object>("tsRequest", Array.Empty<Tuple<string, object>>(), new Tuple<string, object>[]{Tuple.Create("workbook", (object)workbook)}, "");
// The shared XML declaration goes in front of the serialized element, because the element's own
// string form leaves it out.
return String.Concat(ObmeDor.Tableau.Extensions.XmlType.xDeclaration, tsRequest.XElement.ToString());
}
[CompilationArgumentCounts(new int[]{1,1})]
public static string publishWorkbookUrl(string server, Guid siteId)
{
return String.Format("{0}/api/2.3/sites/{1}/workbooks", server, siteId.ToString());
}
[CompilationArgumentCounts(new int[]{1,1,1,1,1,1})]
internal static FSharpAsync<PushedWorkbook> publishWorkbookWithoutRetry(string url, Guid siteId, Guid projectId, string authToken, string workbookXml, string name)
{
return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<PushedWorkbook>(FSharpFunc<Unit, FSharpAsync<PushedWorkbook>>.FromConverter(_ =>
{
// With "Sales.twb", the workbook is named "Sales", but both multipart parts still carry the full
// "Sales.twb" as their file name.
var filename = Path.GetFileNameWithoutExtension(name);
var request = workbookRequestXml(filename, projectId);
var requestStream = new MemoryStream(Encoding.UTF8.GetBytes(request));
var boundary = "50916495affc9522e62fc7af58367a0d";
var partName = "tableau_workbook";
var fileName = name;
var data = Encoding.UTF8.GetBytes(workbookXml + "\r\n");
// The workbook part comes first in the list and request_payload second.
var body = HttpRequestBody.NewMultipart(boundary, FSharpList<MultipartItem>.Cons(MultipartItem.NewMultipartItem(partName, fileName, new MemoryStream(data)), FSharpList<MultipartItem>.Cons(MultipartItem.NewMultipartItem("request_payload", name, requestStream), FSharpList<MultipartItem>.Empty)));
var customizeRequest = FSharpFunc<HttpWebRequest, HttpWebRequest>.FromConverter(wr =>
{
// This header has to repeat the boundary given to the body above, or the parts cannot be split
// apart.
wr.ContentType = "multipart/mixed; boundary=50916495affc9522e62fc7af58367a0d";
return wr;
});
// Because of overwrite=true, a workbook with the same name is replaced. The Some(true) sets
// silentHttpErrors, so error responses come back as strings instead of throwing.
return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<string, PushedWorkbook>(Http.AsyncRequestString(publishWorkbookUrl(url, siteId), FSharpOption<FSharpList<Tuple<string, string>>>.Some(FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("overwrite", "true"), FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("workbookType", "twb"), FSharpList<Tuple<string, string>>.Empty))), FSharpOption<System.Collections.Generic.IEnumerable<Tuple<string, string>>>.Some(FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("x-tableau-auth", authToken), FSharpList<Tuple<string, string>>.Empty)), FSharpOption<string>.Some("POST"), FSharpOption<HttpRequestBody>.Some(body), null, null, FSharpOption<bool>.Some(true), null, null, FSharpOption<FSharpFunc<HttpWebRequest, HttpWebRequest>>.Some(customizeRequest), null), FSharpFunc<string, FSharpAsync<PushedWorkbook>>.FromConverter(responseString =>
{
// Since HTTP errors arrive here as ordinary text, the response is checked before it is parsed.
Common.errorWithInnerMessageIfError(responseString);
var workbookResponse = XmlElement.Create(new StringReader(responseString));
var idAttribute = XmlRuntime.TryGetAttribute(XmlRuntime.GetChild(workbookResponse, "{http://tableau.com/api}workbook"), "id");
var contentUrlAttribute = XmlRuntime.TryGetAttribute(XmlRuntime.GetChild(workbookResponse, "{http://tableau.com/api}workbook"), "contentUrl");
var nameAttribute = XmlRuntime.TryGetAttribute(XmlRuntime.GetChild(workbookResponse, "{http://tableau.com/api}workbook"), "name");
// Each attribute is required: GetNonOptionalValue fails when an attribute is missing or, for id,
// not a valid Guid.
return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<PushedWorkbook>(new PushedWorkbook(TextRuntime.GetNonOptionalValue<Guid>("Attribute id", TextRuntime.ConvertGuid(idAttribute), idAttribute), new RepositoryId(TextRuntime.GetNonOptionalValue<string>("Attribute contentUrl", TextRuntime.ConvertString(contentUrlAttribute), contentUrlAttribute)), TextRuntime.GetNonOptionalValue<string>("Attribute name", TextRuntime.ConvertString(nameAttribute), nameAttribute)));
}));
}));
}
}
}
