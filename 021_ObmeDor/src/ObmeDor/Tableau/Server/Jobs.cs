/*
 * Queries a Tableau site's background jobs over the REST API. The URL builders and the filter and
 * sort encoders feed jobs, which sends one GET for a page of the list, and job, which fetches one
 * job's details. Both return delayed F# asyncs, so no request is sent until the caller starts
 * them, and every run sends a fresh request with the session token in the x-tableau-auth header.
 * The parse functions turn the XML reply into JobSummary and Job values, and they fail when a
 * required attribute is missing or malformed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using FSharp.Data;
using FSharp.Data.Runtime;
using FSharp.Data.Runtime.BaseTypes;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace ObmeDor.Tableau.Server
{
    /// <summary>
    /// The site's background jobs through the REST API (query jobs, query job).
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Jobs
    {
        /// <summary>
        /// Namespace in the braced form that XName expects, so Api + "job" names the job element in
        /// the API namespace. Element names looked up without it would miss the namespaced response
        /// elements.
        /// </summary>
        internal const string Api = "{http://tableau.com/api}";

        /// <summary>
        /// Formatted with the invariant culture. The server is joined as given, so it should carry
        /// no trailing slash.
        /// </summary>
        public static string jobsUrl(string server, Guid siteId) =>
            string.Format(CultureInfo.InvariantCulture, "{0}/api/3.1/sites/{1}/jobs", server, siteId);

        public static string jobUrl(string server, Guid siteId, Guid jobId) =>
            string.Format(CultureInfo.InvariantCulture, "{0}/api/3.1/sites/{1}/jobs/{2}", server, siteId, jobId);

        /// <summary>
        /// "createdAt:gt:2020-01-02T03:04:05Z"; several filters are joined with commas.
        /// </summary>
        public static string filterExpression(JobsFilter filter)
        {
            // CreatedAt is the only case a JobsFilter can be, because its base constructor is
            // private, so this cast holds for every filter.
            var op = ((JobsFilter.CreatedAt)filter).Item;
            // Tags 0 to 3 map to eq, gt, gte and lt. Any other tag, which is Lte's 4, falls
            // through to lte, matching the Tag values declared on CreatedAtOp.
            var name = op.Tag switch { 0 => "eq", 1 => "gt", 2 => "gte", 3 => "lt", _ => "lte" };
            return "createdAt:" + name + ":" + DateTimeOffset.toISO8601(op.Item);
        }

        /// <summary>
        /// Desc gives createdAt:desc. Asc, and any other value, gives createdAt:asc.
        /// </summary>
        public static string sortExpression(JobsOrderBy order) =>
            "createdAt:" + (((JobsOrderBy.CreatedAt)order).Item == SortBy.Desc ? "desc" : "asc");

        /// <summary>
        /// One page of the job list, filtered and sorted on the server.
        /// </summary>
        public static FSharpAsync<FSharpList<JobSummary>> jobs(string url, Guid siteId, string authToken, FSharpList<JobsFilter> filter, FSharpList<JobsOrderBy> order, int pageSize, int pageNumber)
        {
            // Delay defers the whole body, so the query is built and the request sent each time
            // the returned async runs, not when jobs is called.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(FuncConvert.FromFunc<Unit, FSharpAsync<FSharpList<JobSummary>>>(_ =>
            {
                // The paging parameters are always sent, written in invariant digits, and their
                // values are passed on unchecked.
                var query = new List<Tuple<string, string>>
                {
                    Tuple.Create("pageSize", pageSize.ToString(CultureInfo.InvariantCulture)),
                    Tuple.Create("pageNumber", pageNumber.ToString(CultureInfo.InvariantCulture))
                };
                // An empty list adds no filter or sort parameter at all. Several entries are
                // joined with commas into one value, so two filters give
                // "createdAt:gt:…,createdAt:lt:…".
                if (!filter.IsEmpty)
                    query.Add(Tuple.Create("filter", string.Join(",", filter.Select(filterExpression))));
                if (!order.IsEmpty)
                    query.Add(Tuple.Create("sort", string.Join(",", order.Select(sortExpression))));

                // Sends a GET with only the query and the auth header set; every other option
                // stays at its default, unlike job, which sets the error flag.
                var request = Http.AsyncRequestString(
                    jobsUrl(url, siteId),
                    FSharpOption<FSharpList<Tuple<string, string>>>.Some(ListModule.OfSeq(query)),
                    FSharpOption<IEnumerable<Tuple<string, string>>>.Some(new[] { Tuple.Create("x-tableau-auth", authToken) }),
                    FSharpOption<string>.Some("GET"),
                    null, null, null, null, null, null, null, null);
                // Parsing runs once the response text arrives, so a parse failure surfaces as a
                // failed async.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(request, FuncConvert.FromFunc<string, FSharpAsync<FSharpList<JobSummary>>>(response =>
                    ExtraTopLevelOperators.DefaultAsyncBuilder.Return(parseJobs(response))));
            }));
        }

        /// <summary>
        /// Turns the jobs reply into a list in document order. A backgroundJobs element with no
        /// backgroundJob children gives an empty list.
        /// </summary>
        internal static FSharpList<JobSummary> parseJobs(string responseXml)
        {
            // Called on the raw text before any XML parsing, so an error reply is dealt with by
            // Common before its shape is read.
            Common.errorWithInnerMessageIfError(responseXml);
            var response = XmlElement.Create(new StringReader(responseXml));
            var jobs = XmlRuntime.ConvertArray(
                XmlRuntime.GetChild(response, Api + "backgroundJobs"),
                Api + "backgroundJob",
                job =>
                {
                    // Both attributes are required: GetNonOptionalValue fails the parse when
                    // either is absent or does not convert to a Guid or a date.
                    var id = XmlRuntime.TryGetAttribute(job, "id");
                    var createdAt = XmlRuntime.TryGetAttribute(job, "createdAt");
                    return new JobSummary(
                        TextRuntime.GetNonOptionalValue("Attribute id", TextRuntime.ConvertGuid(id), id),
                        TextRuntime.GetNonOptionalValue("Attribute createdAt", TextRuntime.ConvertDateTimeOffset("", createdAt), createdAt));
                });
            return ListModule.OfArray(jobs);
        }

        /// <summary>
        /// The job's details; None when the server answers 404.
        /// </summary>
        public static FSharpAsync<FSharpOption<Job>> job(string url, Guid siteId, string authToken, Guid jobId)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(FuncConvert.FromFunc<Unit, FSharpAsync<FSharpOption<Job>>>(_ =>
            {
                // The eighth option, set to true, keeps HTTP error statuses from throwing, so
                // checkResponseCode can inspect them.
                var request = Http.AsyncRequest(
                    jobUrl(url, siteId, jobId),
                    null,
                    FSharpOption<IEnumerable<Tuple<string, string>>>.Some(new[] { Tuple.Create("x-tableau-auth", authToken) }),
                    FSharpOption<string>.Some("GET"),
                    null, null, null, FSharpOption<bool>.Some(true), null, null, null, null);
                // checkResponseCode yields an option, and Map parses the body only for Some. Its
                // None, the 404 case, therefore becomes this method's None without any parsing.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(request, FuncConvert.FromFunc<HttpResponse, FSharpAsync<FSharpOption<Job>>>(response =>
                    ExtraTopLevelOperators.DefaultAsyncBuilder.Return(
                        OptionModule.Map(
                            FuncConvert.FromFunc<HttpResponse, Job>(r => parseJob(Common.getTextFromResponse(r))),
                            Common.checkResponseCode(response)))));
            }));
        }

        /// <summary>
        /// Reads the single job element. Only id is required; the refreshed data source and the
        /// progress fall back to defaults.
        /// </summary>
        internal static Job parseJob(string responseXml)
        {
            Common.errorWithInnerMessageIfError(responseXml);
            var job = XmlRuntime.GetChild(XmlElement.Create(new StringReader(responseXml)), Api + "job");
            var id = XmlRuntime.TryGetAttribute(job, "id");
            var progress = XmlRuntime.TryGetAttribute(job, "progress");
            // This is None when the job has no extractRefreshJob child. Inside one, the datasource
            // child must exist, but its id attribute may still be absent.
            var datasource = XmlRuntime.ConvertOptional(job, Api + "extractRefreshJob", refresh =>
                XmlRuntime.TryGetAttribute(XmlRuntime.GetChild(refresh, Api + "datasource"), "id"));
            // Flattens the nested option, since F# None is null here. No extractRefreshJob and no
            // id attribute both leave a None string for ConvertGuid.
            var datasourceId = datasource == null ? null : datasource.Value;
            // Only the job id is required; a missing or non-integer progress reads as 0.
            return new Job(
                TextRuntime.GetNonOptionalValue("Attribute id", TextRuntime.ConvertGuid(id), id),
                // A job that refreshes no data source (a workbook refresh, say) gets an empty id and
                // matches no data source.
                OptionModule.DefaultValue(Guid.Empty, TextRuntime.ConvertGuid(datasourceId)),
                OptionModule.DefaultValue(0, TextRuntime.ConvertInteger("", progress)));
        }
    }
}
