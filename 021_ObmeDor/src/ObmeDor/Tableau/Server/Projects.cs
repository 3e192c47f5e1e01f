/*
 * Wraps a server's REST project endpoints, which sit under a site at version 2.3 paths, as F#
 * async workflows. It can create a project from a small XML request, delete one by id, list every
 * project and find one by name. Each call sends the auth token in the x-tableau-auth header
 * through FSharp.Data's Http.AsyncRequestString and parses the XML reply with FSharp.Data's XML
 * runtime. The listing fetches pages of 100 through RequestPage and stops once the pagination
 * total is covered. It then drops repeated project ids before building Project values, and
 * projectByName uses this full listing, so each lookup fetches every page again.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using System.Collections;
using FSharp.Data;
using FSharp.Data.Runtime;
using FSharp.Data.Runtime.BaseTypes;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using Pelvazo.Collections;
using ObmeDor.Tableau.Extensions;
using static Microsoft.FSharp.Core.ExtraTopLevelOperators;

#pragma warning disable 0169
#pragma warning disable 0324
#pragma warning disable 0436
#pragma warning disable 0437
#pragma warning disable 0466

#pragma warning disable 0618
#pragma warning disable 0693
namespace ObmeDor.Tableau.Server
{
  public static partial class Projects
  {
    /// <summary>
    /// Builds the POST body for creating a project: a tsRequest element holding one project element
    /// whose name attribute is projectName, with no namespace, and with the XML declaration text in
    /// front.
    /// </summary>
    public static string createProjectRequestXml (string projectName)
    {
        // The arguments are element name, attributes, child elements and namespace, so the project
        // element carries only the name attribute and has no children.
        var projectRequestXml =
            XmlRuntime.CreateRecord<object> ("project", new Tuple<string, object>[] { new Tuple<string, object> ("name", projectName) }, new Tuple<string, object>[] { }, "");
        
        var request = XmlRuntime.CreateRecord<object> (
            "tsRequest", new Tuple<string, object>[] { }, new Tuple<string, object>[] { new Tuple<string, object> ("project", projectRequestXml) }, ""
        );
        // The declaration is added as a string because an XElement's ToString does not write one.
        return XmlType.xDeclaration + request.XElement.ToString ();
    }

    /// <summary>
    /// Reads the totalAvailable attribute of a pagination element as an integer; a missing or
    /// non-integer value raises an error naming "Attribute totalAvailable" instead of yielding a
    /// default.
    /// </summary>
    internal static int getTotalAvailable (XmlElement pagination)
    {
        var total = XmlRuntime.TryGetAttribute (pagination, "totalAvailable");
        return TextRuntime.GetNonOptionalValue<int> ("Attribute totalAvailable", TextRuntime.ConvertInteger ("", total), total);
    }

    /// <summary>
    /// The project elements of one page of the listing.
    /// </summary>
    internal static XmlElement[] getProjectsPage (XmlElement response) =>
        XmlRuntime.ConvertArray (XmlRuntime.GetChild (response, "{http://tableau.com/api}projects"), "{http://tableau.com/api}project", project => project);

    /// <summary>
    /// Reads a project element's id attribute as a Guid, and fails the same way as
    /// getTotalAvailable when the attribute is absent or malformed.
    /// </summary>
    internal static Guid getProjectId (XmlElement project)
    {
        var id = XmlRuntime.TryGetAttribute (project, "id");
        return TextRuntime.GetNonOptionalValue<Guid> ("Attribute id", TextRuntime.ConvertGuid (id), id);
    }

    /// <summary>
    /// Formats the collection URL, so server "srv" and a site id give
    /// "srv/api/2.3/sites/&lt;id&gt;/projects", with the Guid in its default hyphenated form and
    /// the server string inserted as given.
    /// </summary>
    public static string projectsUrl (string server, Guid siteId) => 
        PrintfModule.PrintFormatToStringThen (
            new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>> ("%s/api/2.3/sites/%s/projects"))
            .Invoke (server)
            .Invoke (siteId.ToString ());

    /// <summary>
    /// Nothing is sent until the returned async is started, and each start builds the body and
    /// posts it again. The new project's id and name come from the project child of the reply, so
    /// the returned Project shows what the server sent back.
    /// </summary>
    public static FSharpAsync<Project> createProject (string url, Guid siteId, string authToken, string projectName) => 
        DefaultAsyncBuilder.Delay (FuncConvert.FromFunc<Unit, FSharpAsync<Project>> (unitVar => {
                string requestXml = createProjectRequestXml (projectName);
                // POSTs to the collection URL with the request XML as a text body; query, cookies
                // and the remaining options are left unset.
                FSharpAsync<string> computation =
                    Http.AsyncRequestString (projectsUrl (url, siteId),
                        FSharpOption<FSharpList<Tuple<string, string>>>.None,
                        FSharpOption<IEnumerable<Tuple<string, string>>>.Some (
                            FSharpList<Tuple<string, string>>.Cons (
                                Tuple.Create ("x-tableau-auth", authToken),
                                FSharpList<Tuple<string, string>>.Empty)
                            ),
                        FSharpOption<string>.Some ("POST"),
                        FSharpOption<HttpRequestBody>.Some (HttpRequestBody.NewTextRequest (requestXml)),
                        FSharpOption<IEnumerable<Tuple<string, string>>>.None,
                        FSharpOption<CookieContainer>.None,
                        FSharpOption<bool>.None,
                        FSharpOption<bool>.None,
                        FSharpOption<string>.None, FSharpOption<FSharpFunc<HttpWebRequest, HttpWebRequest>>.None,
                        FSharpOption<int>.None);
                FSharpFunc<string, FSharpAsync<Project>> binder = FuncConvert.FromFunc<string, FSharpAsync<Project>> (
                    responseString => {
                        // Parses the response text; the id and name are both read from its project
                        // child, and a missing or malformed attribute fails the workflow.
                        var response = XmlElement.Create (new StringReader (responseString));
                        var idAttribute = XmlRuntime.TryGetAttribute (XmlRuntime.GetChild (response,
                            "{http://tableau.com/api}project"), "id");
                        var projectId = new ProjectId (
                            TextRuntime.GetNonOptionalValue<Guid> ("Attribute id",
                                TextRuntime.ConvertGuid (idAttribute), idAttribute));
                        var nameAttribute = XmlRuntime.TryGetAttribute (XmlRuntime.GetChild (response,
                            "{http://tableau.com/api}project"), "name");
                        Project projectsRequestResult = new Project ( 
                            projectId,
                            new ProjectName (
                                TextRuntime.GetNonOptionalValue<string> ("Attribute name",
                                    TextRuntime.ConvertString (nameAttribute), nameAttribute))
                        );
                        return DefaultAsyncBuilder.Return (projectsRequestResult);
                    });
                // Runs the parse only after the request's text has arrived.
                return DefaultAsyncBuilder.Bind (computation, binder);
            }
        ));

    /// <summary>
    /// Builds the URL for one project: the collection URL with the project Guid appended, e.g.
    /// "srv/api/2.3/sites/&lt;site&gt;/projects/&lt;project&gt;".
    /// </summary>
    public static string deleteProjectUrl (string server, Guid siteId, Guid projectId) => 
        PrintfModule.PrintFormatToStringThen (
            new PrintfFormat<FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>>, Unit, string, string, Tuple<string, string, string>> (
                "%s/api/2.3/sites/%s/projects/%s"))
            .Invoke (server)
            .Invoke (siteId.ToString ())
            .Invoke (projectId.ToString ());

    /// <summary>
    /// Sends DELETE to the project's URL with the auth header and no body. The response text is
    /// read and then discarded, so the result only signals completion.
    /// </summary>
    public static FSharpAsync<Unit> deleteProject (string url, Guid siteId, string authToken, Guid projectId) =>
        DefaultAsyncBuilder.Delay (FuncConvert.FromFunc<Unit, FSharpAsync<Unit>> (unitVar =>
            FSharpAsync.Ignore (Http.AsyncRequestString (deleteProjectUrl (url, siteId, projectId),
                FSharpOption<FSharpList<Tuple<string, string>>>.None,
                FSharpOption<IEnumerable<Tuple<string, string>>>.Some (
                    FSharpList<Tuple<string, string>>.Cons (Tuple.Create ("x-tableau-auth", authToken), FSharpList<Tuple<string, string>>.Empty)),
                FSharpOption<string>.Some ("DELETE"),
                FSharpOption<HttpRequestBody>.None,
                FSharpOption<IEnumerable<Tuple<string, string>>>.None,
                FSharpOption<CookieContainer>.None,
                FSharpOption<bool>.None,
                FSharpOption<bool>.None,
                FSharpOption<string>.None, FSharpOption<FSharpFunc<HttpWebRequest, HttpWebRequest>>.None,
                FSharpOption<int>.None))));

    /// <summary>
    /// Fetches one listing page with GET and passes pageSize and pageNumber as query parameters,
    /// formatted with the invariant culture so the digits are not localized. It returns the raw
    /// response text and leaves parsing to the caller.
    /// </summary>
    internal static FSharpAsync<string> RequestPage (string authToken, string url, int pageSize, int pageNumber) =>
        Http.AsyncRequestString (url,
            FSharpOption<FSharpList<Tuple<string, string>>>.Some (
                FSharpList<Tuple<string, string>>.Cons (
                    Tuple.Create ("pageSize", pageSize.ToString (CultureInfo.InvariantCulture)),
                    FSharpList<Tuple<string, string>>.Cons (
                        Tuple.Create ("pageNumber", pageNumber.ToString (CultureInfo.InvariantCulture)),
                        FSharpList<Tuple<string, string>>.Empty))),
            FSharpOption<IEnumerable<Tuple<string, string>>>.Some (
                FSharpList<Tuple<string, string>>.Cons (
                    Tuple.Create ("x-tableau-auth", authToken),
                    FSharpList<Tuple<string, string>>.Empty)
                ),
            FSharpOption<string>.Some ("GET"),
            FSharpOption<HttpRequestBody>.None,
            FSharpOption<IEnumerable<Tuple<string, string>>>.None,
            FSharpOption<CookieContainer>.None,
            FSharpOption<bool>.None,
            FSharpOption<bool>.None,
            FSharpOption<string>.None, FSharpOption<FSharpFunc<HttpWebRequest, HttpWebRequest>>.None,
            FSharpOption<int>.None);

    /// <summary>
    /// Returns every project in the site as an F# list in page order, with each project id
    /// appearing once.
    /// </summary>
    public static FSharpAsync<FSharpList<Project>> projects (string url, Guid siteId, string authToken)
    {
        // This size is sent with each request and is also used to decide when the last page has
        // been read.
        const int projectsPageSize = 100;

        FSharpAsync<IEnumerable<XmlElement>> getProjects (string projectsPageUrl)
        {
            // Runs the page loop and returns the parsed responses in request order. Its counters
            // are local to this call, and getProjects calls it inside Delay, so each start of the
            // workflow begins again at page 1 with an empty list.
            FSharpAsync<IEnumerable<XmlElement>> getAllPages ()
            {
                // These values are shared by the loop guard, the request body and the binder, and
                // they change only after each response arrives.
                var pageNumber = 1;
                var finished = false;

                List<XmlElement> pages = new System.Collections.Generic.List<XmlElement>();
                
                // An async while loop: the guard checks finished before each pass, and the body is
                // delayed so that RequestPage reads the current pageNumber each time instead of
                // page 1 for every request.
                FSharpAsync<Unit> getAllPagesLoop ()
                {
                    FSharpFunc<string, FSharpAsync<Unit>> binder = FuncConvert.FromFunc<string, FSharpAsync<Unit>> (
                        responseHttp =>
                        {
                            var tNs = XmlElement.Create (new StringReader (responseHttp));
                            // The loop ends once the pages read cover totalAvailable. With 250
                            // projects, pages 1 and 2 give 100 and 200, both below 250, and page 3
                            // gives 300, so three requests are made. A total of 0 still costs one
                            // request, because finished starts false.
                            finished = pageNumber * projectsPageSize >= getTotalAvailable (XmlRuntime.GetChild (tNs, "{http://tableau.com/api}pagination"));
                            // The page number is raised after the check, so the comparison uses
                            // the page just read.
                            pageNumber++;
                            pages.Add (tNs);
                            return DefaultAsyncBuilder.Zero ();
                        });
                    return DefaultAsyncBuilder.While (
                        FuncConvert.FromFunc<Unit, bool> (guardUnit => !finished),
                        DefaultAsyncBuilder.Delay (FuncConvert.FromFunc<Unit, FSharpAsync<Unit>> (bodyUnit =>
                            DefaultAsyncBuilder.Bind (RequestPage (authToken, projectsPageUrl, projectsPageSize, pageNumber), binder))));
                }
                
                // Runs the loop to its end, then hands back the collected responses.
                FSharpAsync<Unit> computation1 = getAllPagesLoop ();
                FSharpFunc<Unit, FSharpAsync<IEnumerable<XmlElement>>> part2 = FuncConvert.FromFunc<Unit, FSharpAsync<IEnumerable<XmlElement>>> (
                    _arg1 => {
                        IEnumerable<XmlElement> computation2 = pages;
                        return DefaultAsyncBuilder.Return (computation2);
                    });
                return DefaultAsyncBuilder.Bind (computation1, part2);
            }

            // Flattens the project elements of all responses and keeps only the first element seen
            // for each id, skipping later ones with the same id. It is a lazy iterator, so the set
            // is made and the ids are read only when the result is enumerated, here by the final
            // ToList.
            IEnumerable<XmlElement> distinctPages (IEnumerable<XmlElement> responses)
            {
                HashSet<Guid> seenItems = new HashSet<Guid>();
                foreach (var response in responses)
                {
                    foreach (var projectXml in getProjectsPage (response))
                    {
                        // HashSet.Add returns false for an id already present, which filters out
                        // the repeat; an element without a valid id raises an error here.
                        if (seenItems.Add (getProjectId (projectXml)))
                        {
                            yield return projectXml;
                        }
                    }
                }
            }
            
            // Delays the page loop, then wraps the collected responses in the de-duplicating
            // sequence without enumerating it.
            return DefaultAsyncBuilder.Bind (
                DefaultAsyncBuilder.Delay (FuncConvert.FromFunc<Unit, FSharpAsync<IEnumerable<XmlElement>>> (pagesUnit => getAllPages ())),
                FuncConvert.FromFunc<IEnumerable<XmlElement>, FSharpAsync<IEnumerable<XmlElement>>> (responses => DefaultAsyncBuilder.Return (distinctPages (responses))));
        }

        // The URL is built when the workflow starts, and each start fetches every page again.
        return DefaultAsyncBuilder.Delay (FuncConvert.FromFunc<Unit, FSharpAsync<FSharpList<Project>>> (unitVar =>
        {
            string projectsPageUrl = projectsUrl (url, siteId);
            // Turns each distinct project element into a Project from its id and name attributes
            // and fails if either is missing. ToList forces the lazy sequence, so all parsing and
            // de-duplication happen here.
            return DefaultAsyncBuilder.Bind (
                DefaultAsyncBuilder.Delay (FuncConvert.FromFunc<Unit, FSharpAsync<IEnumerable<XmlElement>>> (projectsUnit => getProjects (projectsPageUrl))),
                FuncConvert.FromFunc<IEnumerable<XmlElement>, FSharpAsync<FSharpList<Project>>> (projects => DefaultAsyncBuilder.Return (
                    Microsoft.FSharp.Collections.SeqModule.ToList<Project>(
                        from project in projects
                        let idAttribute = XmlRuntime.TryGetAttribute(project, "id")
                        let nameAttribute = XmlRuntime.TryGetAttribute(project, "name")
                        select new Project (
                            new ProjectId (TextRuntime.GetNonOptionalValue<Guid>("Attribute id", TextRuntime.ConvertGuid(idAttribute), idAttribute)),
                            new ProjectName(TextRuntime.GetNonOptionalValue<string>("Attribute name", TextRuntime.ConvertString(nameAttribute), nameAttribute))
                        )
                    )
                ))
            );
        }));
    }

    /// <summary>
    /// Lists all projects, then takes the first whose vg value equals name, ignoring case under the
    /// invariant culture, and returns its vf through toMaybe. No match, including an empty site,
    /// gives the Maybe made from None; when names differ only by case, the earliest in listing
    /// order wins.
    /// </summary>
    public static FSharpAsync<Maybe<ProjectId>> projectByName (string url, Guid siteId, string authToken, string name) =>
        DefaultAsyncBuilder.Delay (FuncConvert.FromFunc<Unit, FSharpAsync<Maybe<ProjectId>>> (unitVar =>
            DefaultAsyncBuilder.Bind (
                projects (url, siteId, authToken),
                FuncConvert.FromFunc<FSharpList<Project>, FSharpAsync<Maybe<ProjectId>>> (result => DefaultAsyncBuilder.Return(
                    ObmeDor.Tableau.Extensions.Option.toMaybe(
                        Microsoft.FSharp.Core.OptionModule.Map(
                            FuncConvert.FromFunc<Project, ProjectId> (_ => _.vf),
                            ListModule.TryFind(FuncConvert.FromFunc<Project, bool> (_ => _.vg.Value.Equals(name, StringComparison.InvariantCultureIgnoreCase)), result)))
                    )
                )
            )
        ));
  }
}
