/*
 * Reads sites from a Tableau Server REST endpoint as asynchronous F# computations, sending the
 * auth token in an "x-tableau-auth" header on every GET. For a single site, a URL built from the
 * server and site Guid is fetched and its XML reply is parsed for the site name. For the full
 * listing, pages of 100 are requested one after another until the pagination total is covered. The
 * collected pages are then flattened into site elements and de-duplicated by id. Finally, each
 * element is mapped to a Site, and the result is returned as an F# list.
 */
using FSharp.Data;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using fsb = FSharp.Data.Runtime.BaseTypes;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using fst = FSharp.Data.Runtime;
using System.Globalization;
using static Microsoft.FSharp.Core.PrintfModule;
using Pair = System.Tuple<string, string>;

namespace ObmeDor.Tableau.Server
{
  /// <summary>
  /// Sites
  /// </summary>
  public static partial class Sites
  {

    /// <summary>
    /// Construct a url for site retrieval
    /// </summary>
    public static string getUserFriendlySiteUrl(string server, Guid siteId)
      => FSharpFunc<string, string>.InvokeFast(
        PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(
          new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Pair>("%s/api/2.3/sites/%s")),
        server,
        siteId.ToString());


    /// <summary>
    /// Call the /api/2.3/sites API endpoint to get hold of the user friendly name of the site.
    /// </summary>
    public static FSharpAsync<string>
      userFriendlySiteName(
        string url,
        Guid siteId,
        string authToken) => ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
        FuncConvert.FromFunc((Unit unitVar) =>
          ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(
            Http.AsyncRequestString(
                 getUserFriendlySiteUrl(url, siteId),
                 FSharpOption<FSharpList<Tuple<string, string>>>.Some(FSharpList<Tuple<string, string>>.Empty),
                 FSharpOption<IEnumerable<Tuple<string, string>>>.Some(new Tuple<string, string>[] { new Pair("x-tableau-auth", authToken) }),
                 FSharpOption<string>.Some("GET"),
                 null,
                 null,
                 null,
                 null,
                 null,
                 null,
                 null,
                 null),
            SiteNameParser)));

    /// <summary>
    /// Parses a single-site reply by taking the namespaced "site" child of the root and reading its
    /// "name" attribute. It returns that name as a finished async value.
    /// </summary>
    private static readonly FSharpFunc<string, FSharpAsync<string>> SiteNameParser =
      FuncConvert.FromFunc((string responseString) =>
      {
        var site = fst.XmlRuntime.TryGetAttribute(
          fst.XmlRuntime.GetChild(
            fsb.XmlElement.Create(new System.IO.StringReader(responseString)),
            "{http://tableau.com/api}site"),
            "name");
        // GetNonOptionalValue requires the attribute to be present and convertible, so a reply
        // without a site name does not produce a value.
        var name = fst.TextRuntime.GetNonOptionalValue("Attribute name", fst.TextRuntime.ConvertString(site), site);
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(name);
      });

    /// <summary>
    /// Requests one page of sites.
    /// </summary>
    /// <param name="authToken">The authentication token.</param>
    /// <param name="url">The URL.</param>
    /// <param name="pageSize">Size of the page.</param>
    /// <param name="pageNumber">The page number.</param>
    internal static FSharpAsync<string>
      RequestSitesPage(
        string authToken,
        string url,
        int pageSize,
        int pageNumber) => Http.AsyncRequestString(
        url,
        FSharpOption<FSharpList<Tuple<string, string>>>.Some(ListModule.OfArray(new Tuple<string, string>[] {
          new Pair("pageSize", pageSize.ToString(CultureInfo.InvariantCulture)),
          new Pair("pageNumber", pageNumber.ToString(CultureInfo.InvariantCulture))
        })),
        FSharpOption<IEnumerable<Tuple<string, string>>>.Some(new Tuple<string, string>[]
        {
          new Pair("x-tableau-auth", authToken)
        }),
      FSharpOption<string>.Some("GET"),
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      null);


      /// <summary>
      /// Call the /api/2.3/sites API endpoint to retrieve a list of tableau sites enabled for this
      /// account.
      /// </summary>
    public static FSharpAsync<FSharpList<Site>>
      sites(
        string url,
        string authToken) => ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
        FuncConvert.FromFunc((Unit unitVar) =>
        {
          // Appends "/api/2.3/sites/" to the given base, and the paging requests go to that
          // address. Unlike the single-site URL, no Guid follows the trailing slash.
          var sitesUrl = PrintFormatToStringThen<FSharpFunc<string, string>>(
            new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>("%s/api/2.3/sites/")).Invoke(url);

          // Runs the paging loop, then feeds the collected pages to DistinctResponsesFunction. Its
          // result is a lazy sequence of unique site elements, not raw responses.
          FSharpAsync<IEnumerable<fsb.XmlElement>> firstComputation = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
            FuncConvert.FromFunc((Unit unitVar1) =>
              ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(
                ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
                  FuncConvert.FromFunc((Unit unitVar2) =>
                  {
                    // Page numbers start at 1. FSharpRef cells hold the loop state so the nested
                    // lambdas can update it across async continuations.
                    var pageNumber = new FSharpRef<int>(1);
                    var finished = new FSharpRef<bool>(false);
                    // Collects one parsed response per request, in request order. Each request is
                    // awaited before the loop condition is checked again, so pages are appended
                    // one at a time.
                    var pages = new List<fsb.XmlElement>();
                    FSharpAsync<Unit> part1 =
                     ExtraTopLevelOperators.DefaultAsyncBuilder.While(
                        FuncConvert.FromFunc((Unit unitVar3) => !finished.contents),
                        ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
                          FuncConvert.FromFunc((Unit unitVar4) =>
                            ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(
                              RequestSitesPage(authToken, sitesUrl, 100, pageNumber.contents),
                              FuncConvert.FromFunc((string responseHttp) =>
                              {
                                var result = fsb.XmlElement.Create(new System.IO.StringReader(responseHttp));
                                // Stops once the pages fetched so far cover totalAvailable. With a
                                // total of 250, page 1 gives 100 and page 2 gives 200, both below
                                // 250, and page 3 gives 300, which ends the loop after three
                                // requests. A total of 0 stops after the first request, and a
                                // total of exactly 200 stops after page 2.
                                finished.contents =
                                   pageNumber.contents * 100 >=
                                       xt(fst.XmlRuntime.GetChild(result, "{http://tableau.com/api}pagination"));
                                // The increment comes after the finished check, so the check uses
                                // the number of the page just fetched. The next iteration then
                                // requests the following page.
                                pageNumber.contents = pageNumber.contents + 1;
                                pages.Add(result);
                                // Zero completes this iteration's body, and control returns to the
                                // While condition.
                                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                              })))));

                    // Delayed so that the pages list is only handed on after part1 has finished
                    // filling it.
                    FSharpAsync<IEnumerable<fsb.XmlElement>> part2 =
                      ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
                        FuncConvert.FromFunc((Unit unitVar5) =>
                          ExtraTopLevelOperators.DefaultAsyncBuilder.Return<IEnumerable<fsb.XmlElement>>(pages)));
                    // Sequences the loop before the hand-off. Binding part1 first guarantees every
                    // page is in the list when part2 returns it.
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(
                      part1,
                      FuncConvert.FromFunc((Unit unitVar6) => part2));
                  })),
                DistinctResponsesFunction)));

          // Converting to an F# list enumerates the lazy chain, so de-duplication and Site
          // construction both happen here.
          return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(firstComputation, SitesToListFunction);
        }));

    /// <summary>
    /// Only wraps the deferred sequence. No element is inspected until SitesToListFunction
    /// enumerates it.
    /// </summary>
    private static readonly FSharpFunc<IEnumerable<fsb.XmlElement>, FSharpAsync<IEnumerable<fsb.XmlElement>>> DistinctResponsesFunction =
      FuncConvert.FromFunc((IEnumerable<fsb.XmlElement> responses) =>
        ExtraTopLevelOperators.DefaultAsyncBuilder.Return(DistinctByIdSequence(responses)));

    /// <summary>
    /// SeqModule.ToList forces SiteSequence, which in turn pulls from DistinctByIdSequence.
    /// </summary>
    private static readonly FSharpFunc<IEnumerable<fsb.XmlElement>, FSharpAsync<FSharpList<Site>>> SitesToListFunction =
      FuncConvert.FromFunc((IEnumerable<fsb.XmlElement> sites1) =>
        ExtraTopLevelOperators.DefaultAsyncBuilder.Return(SeqModule.ToList(SiteSequence(sites1))));

    /// <summary>
    /// This runs lazily. Nothing is filtered until the sequence is enumerated, which here happens
    /// in SiteSequence when the list is built.
    /// </summary>
    /// <summary>
    /// totalAvailable of a pagination element.
    /// </summary>
    internal static int xt(fsb.XmlElement pagination)
    {
      var total = fst.XmlRuntime.TryGetAttribute(pagination, "totalAvailable");
      // totalAvailable must be present and parse as an integer for the loop's stop test to be
      // computed.
      return fst.TextRuntime.GetNonOptionalValue("Attribute totalAvailable", fst.TextRuntime.ConvertInteger("", total), total);
    }

    /// <summary>
    /// The site elements of one page of the listing.
    /// </summary>
    internal static fsb.XmlElement[] xr(fsb.XmlElement response) =>
      fst.XmlRuntime.ConvertArray(fst.XmlRuntime.GetChild(response, "{http://tableau.com/api}sites"), "{http://tableau.com/api}site", site => site);

    /// <summary>
    /// Reads the site's "id" attribute as a Guid. This is the key used for de-duplication.
    /// </summary>
    internal static Guid xu(fsb.XmlElement site)
    {
      var id = fst.XmlRuntime.TryGetAttribute(site, "id");
      return fst.TextRuntime.GetNonOptionalValue("Attribute id", fst.TextRuntime.ConvertGuid(id), id);
    }

    /// <summary>
    /// Flattens each response's namespaced "sites" children into individual site elements, in page
    /// order.
    /// </summary>
    internal static IEnumerable<fsb.XmlElement> DistinctByIdSequence(IEnumerable<fsb.XmlElement> responses)
    {
      // This set lives for one enumeration only, so each enumeration starts with no ids seen.
      var seenItems = new HashSet<Guid>();
      foreach (var response in responses)
      {
        foreach (var current in xr(response))
        {
          // HashSet.Add returns false for an id already seen. If the same id appears on page 1 and
          // page 2, only the page 1 element is yielded.
          if (seenItems.Add(xu(current)))
          {
            yield return current;
          }
        }
      }
    }

    /// <summary>
    /// Maps each element to a Site built from its id, name and contentUrl. All three attributes are
    /// required in every element.
    /// </summary>
    internal static IEnumerable<Site> SiteSequence(IEnumerable<fsb.XmlElement> sites)
    {
      foreach (var site in sites)
      {
        var id = fst.XmlRuntime.TryGetAttribute(site, "id");
        // The id is parsed a second time here, separately from xu, and is wrapped in SiteId.
        SiteId item = new SiteId(fst.TextRuntime.GetNonOptionalValue("Attribute id", fst.TextRuntime.ConvertGuid(id), id));
        var name = fst.XmlRuntime.TryGetAttribute(site, "name");
        SiteName item2 = new SiteName(fst.TextRuntime.GetNonOptionalValue("Attribute name", fst.TextRuntime.ConvertString(name), name));
        var contentUrl = fst.XmlRuntime.TryGetAttribute(site, "contentUrl");
        // contentUrl is passed to Site as a plain string, while id and name are wrapped in SiteId
        // and SiteName.
        yield return new Site(item, item2, fst.TextRuntime.GetNonOptionalValue("Attribute contentUrl", fst.TextRuntime.ConvertString(contentUrl), contentUrl));
      }
    }
  }
}
