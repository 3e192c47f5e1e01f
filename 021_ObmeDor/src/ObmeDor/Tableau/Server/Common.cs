/*
 * Fetches every page of a paginated Tableau Server REST listing one request at a time and parses
 * each page. The item-level entry points then flatten the pages into one sequence, keeping only
 * the first item per id. Each entry point returns a delayed F# async, and its body allocates a
 * page counter, a finished flag and a result list. These are shared by reference between the loop
 * guard, the per-iteration request and the page accumulator, and the loop stops once page number
 * times page size reaches the reported total. fetchPages returns the parsed pages;
 * PaginateTableauResponseRaw takes the caller's request function and page size;
 * PaginateTableauResponse builds requests from a URL and token with 100 items per page. The
 * remaining helpers send the authenticated GET, map a response to a 200/404 option, read its text,
 * or raise the error detail found in a response body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace ObmeDor.Tableau.Server
{
    /// <summary>
    /// Static module of helpers; every nested class below is a function object that one of the
    /// public methods builds and wires to the others.
    /// </summary>
    [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
    public static class Common
    {
        /// <summary>
        /// Nothing is requested until the returned async is started: Delay defers building the
        /// loop, so each start gets a counter at 1 and an empty list, and starting it twice sends
        /// the whole series of requests twice. asyncRequestString receives the page size first and
        /// the page number second. The result holds one parsed page per request, in request order,
        /// including the final page that met the stop rule.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[] { 1, 1, 1, 1 })]
        public static FSharpAsync<IEnumerable<a>> fetchPages<a>(FSharpFunc<int, FSharpFunc<int, FSharpAsync<string>>> asyncRequestString, int pageSize, FSharpFunc<string, a> parser, FSharpFunc<a, int> totalAvailable)
        {
            // PaginatedPagesAsync is the loop builder; Delay invokes it each time the async runs,
            // not here.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<IEnumerable<a>>(new Common.PaginatedPagesAsync<a>(asyncRequestString, pageSize, parser, totalAvailable));
        }

        /// <summary>
        /// Runs the same counting loop as fetchPages over the caller's request function, then
        /// flattens innerElements of every response into one lazily evaluated sequence that keeps
        /// the first item per id. The pagination, total and id functions are not parameters; they
        /// come from the shared getter instances below. Item order follows response order, then
        /// array order within a response. Duplicates are dropped only while the sequence is
        /// enumerated, and each enumeration starts with an empty id set.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[] { 1, 1, 1, 1 })]
        public static FSharpAsync<IEnumerable<ResponseItem>> PaginateTableauResponseRaw<Response, Pagination, ResponseItem, ItemId>(FSharpFunc<int, FSharpFunc<int, FSharpAsync<string>>> asyncRequestString, FSharpFunc<string, Response> parser, FSharpFunc<Response, ResponseItem[]> innerElements, int pageSize)
        {
            // These three functions depend only on the type arguments. UniqueItemsPaginatedFetch
            // combines the first two into a response-to-total function for the stop test and uses
            // the third for de-duplication.
            FSharpFunc<Response, Pagination> paginationInfo = Common.PaginationInfoGetter<Response, Pagination>.Instance;
            FSharpFunc<Pagination, int> totalAvailable = Common.TotalAvailableGetter<Pagination>.Instance;
            FSharpFunc<ResponseItem, ItemId> elementId = Common.IdGetter<ResponseItem, ItemId>.Instance;
            // Delayed so the fetch loop and its state are created only when the async runs, and
            // created again on every run.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<IEnumerable<ResponseItem>>(new Common.UniqueItemsPaginatedFetch<Response, Pagination, ResponseItem, ItemId>(asyncRequestString, parser, innerElements, pageSize, paginationInfo, totalAvailable, elementId));
        }

        /// <summary>
        /// Builds, but does not start, one GET for a single page; the async sends the request only
        /// when it is run.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[] { 1, 1, 1, 1 })]
        public static FSharpAsync<string> requestString(string url, string token, int pageSize, int pageNumber)
        {
            // The invariant culture keeps the number culture-independent; for example, pageSize
            // 100 and pageNumber 3 become the pairs ("pageSize", "100") and ("pageNumber", "3").
            Tuple<string, string> item = new Tuple<string, string>("pageSize", pageSize.ToString(null, System.Globalization.CultureInfo.InvariantCulture));
            Tuple<string, string> item2 = new Tuple<string, string>("pageNumber", pageNumber.ToString(null, System.Globalization.CultureInfo.InvariantCulture));
            // The token travels only in the x-tableau-auth header, never in the query string.
            FSharpList<Tuple<string, string>> headers = FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("x-tableau-auth", token), FSharpList<Tuple<string, string>>.Empty);
            // Query pairs in the order pageSize, then pageNumber; FSharp.Data adds them to url
            // when sending.
            FSharpList<Tuple<string, string>> queryParams = FSharpList<Tuple<string, string>>.Cons(item, FSharpList<Tuple<string, string>>.Cons(item2, FSharpList<Tuple<string, string>>.Empty));
            // Only the query, the headers and the GET method are given. Every other optional
            // argument of AsyncRequestString is passed as null, which is how F# represents None,
            // so the library defaults apply to them.
            return FSharp.Data.Http.AsyncRequestString(url, new FSharpOption<FSharpList<Tuple<string, string>>>(queryParams), new FSharpOption<IEnumerable<Tuple<string, string>>>(headers), new FSharpOption<string>("GET"), null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Same pipeline as PaginateTableauResponseRaw, except the request function is built from
        /// url and token and the page size is fixed at 100, both in each request and in the stop
        /// test, so there is no pageSize argument. Type parameters a and b are the pagination and
        /// id types, supplied through the shared getter instances.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[] { 1, 1, 1, 1 })]
        public static FSharpAsync<IEnumerable<ResponseItem>> PaginateTableauResponse<Response, a, ResponseItem, b>(FSharpFunc<string, Response> parser, FSharpFunc<Response, ResponseItem[]> innerElements, string url, string token)
        {
            // PageRequester exposes requestString with url and token fixed. The loop calls it
            // through InvokeFast with page size and page number together.
            FSharpFunc<int, FSharpFunc<int, FSharpAsync<string>>> asyncRequestString = new Common.PageRequester(url, token);
            FSharpFunc<Response, a> paginationInfo = Common.ResponsePaginationInfoGetter<Response, a>.Instance;
            FSharpFunc<a, int> totalAvailable = Common.PaginationTotalGetter<a>.Instance;
            FSharpFunc<ResponseItem, b> elementId = Common.ItemIdGetter<ResponseItem, b>.Instance;
            // The url and token are captured now, but no request goes out until the returned async
            // starts.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<IEnumerable<ResponseItem>>(new Common.MappedUniqueItemsPaginatedFetch<Response, a, ResponseItem, b>(parser, innerElements, asyncRequestString, paginationInfo, totalAvailable, elementId));
        }

        /// <summary>
        /// Maps the status code to an option: 200 gives Some with the same response object, and 404
        /// gives None. Any other code, including other 2xx codes such as 201 or 204, throws
        /// TableauUnexpectedResponseFromServerException.
        /// </summary>
        public static FSharpOption<FSharp.Data.HttpResponse> checkResponseCode(FSharp.Data.HttpResponse response)
        {
            int statusCode = response.StatusCode;
            if (statusCode == 200)
            {
                return new FSharpOption<FSharp.Data.HttpResponse>(response);
            }
            if (statusCode == 404)
            {
                // null is the runtime form of None for FSharpOption, so callers see a not-found
                // result rather than an exception.
                return null;
            }
            throw new TableauUnexpectedResponseFromServerException();
        }

        /// <summary>
        /// The body as text; a binary body is read as UTF-8.
        /// </summary>
        public static string getTextFromResponse(FSharp.Data.HttpResponse response)
        {
            // The pattern test picks the Text case, and any other body goes through the Binary
            // cast. UTF8.GetString turns invalid byte sequences into replacement characters
            // instead of throwing.
            return response.Body is FSharp.Data.HttpResponseBody.Text text
                ? text.Item
                : System.Text.Encoding.UTF8.GetString(((FSharp.Data.HttpResponseBody.Binary)response.Body).Item);
        }

        /// <summary>
        /// Throws a plain Exception whose message is the text of the detail element inside error
        /// when responseString is XML carrying one; in every other case it returns normally. Any
        /// exception raised while parsing or walking the elements is caught and treated as "no
        /// error", so text that is not XML does not raise here.
        /// </summary>
        public static void errorWithInnerMessageIfError(string responseString)
        {
            // Holds Some detail text when an error detail was found, otherwise None (null).
            FSharpOption<string> fsharpOption;
            try
            {
                // Lookup path: the root element, its child error, then that child's detail. Both
                // names are in the Tableau API namespace, written in the {namespace}name form that
                // the runtime lookup expects.
                FSharpOption<string> detail = FSharp.Data.Runtime.XmlRuntime.TryGetValue(FSharp.Data.Runtime.XmlRuntime.GetChild(FSharp.Data.Runtime.XmlRuntime.GetChild(FSharp.Data.Runtime.BaseTypes.XmlElement.Create(new StringReader(responseString)), "{http://tableau.com/api}error"), "{http://tableau.com/api}detail"));
                // ConvertString and GetNonOptionalValue turn the optional element value into a
                // plain string. If that step throws, the catch below handles it like a missing
                // element.
                fsharpOption = new FSharpOption<string>(FSharp.Data.Runtime.TextRuntime.GetNonOptionalValue<string>("Value", FSharp.Data.Runtime.TextRuntime.ConvertString(detail), detail));
            }
            catch (Exception)
            {
                // Any failure in the lookup ends here; the option stays None and the method
                // returns without throwing.
                fsharpOption = null;
            }
            // The throw sits outside the try, so the catch above cannot swallow the detail error
            // it raises.
            if (fsharpOption != null)
            {
                string none = fsharpOption.Value;
                throw new Exception(none);
            }
        }

        /// <summary>
        /// Loop guard for fetchPages. It reads the shared finished cell each time While checks it,
        /// so the accumulator's latest decision is seen before the next request is built.
        /// </summary>
        [System.Serializable]
        internal sealed class NotFinishedCondition : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, bool>
        {
            /// <summary>
            /// The same FSharpRef instance that the accumulator writes. The loop can stop only
            /// because both sides share this cell rather than copies of the bool.
            /// </summary>
            public FSharpRef<bool> finished;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NotFinishedCondition(FSharpRef<bool> finished)
            {
                this.finished = finished;
            }
            public override bool Invoke(Microsoft.FSharp.Core.Unit unitVar)
            {
                return !finished.contents;
            }
        }
        /// <summary>
        /// Handles one fetched page: it parses the page, decides whether it was the last one,
        /// advances the counter and stores the page. The stop test uses the page number before the
        /// increment. With pageSize 100 and a total of 250, pages 1 and 2 give 100 and 200 (not
        /// finished) and page 3 gives 300 &gt;= 250, so exactly three requests are made. A total of
        /// 200 stops after page 2, and a total of 0 stops after page 1.
        /// </summary>
        [System.Serializable]
        internal sealed class PageAccumulator<a> : Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>>
        {
            /// <summary>
            /// Must equal the page size sent in the request, because the stop test counts pageSize
            /// items per page.
            /// </summary>
            public int pageSize;
            public FSharpFunc<string, a> parser;
            public FSharpFunc<a, int> totalAvailable;
            /// <summary>
            /// Shared counter starting at 1. PageFetchLoop reads it to choose the next request, and
            /// this class increments it.
            /// </summary>
            public FSharpRef<int> pageNumber;
            public FSharpRef<bool> finished;
            /// <summary>
            /// Shared result list, appended in request order; the caller receives this same list
            /// object.
            /// </summary>
            public List<a> pages;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal PageAccumulator(int pageSize, FSharpFunc<string, a> parser, FSharpFunc<a, int> totalAvailable, FSharpRef<int> pageNumber, FSharpRef<bool> finished, List<a> pages)
            {
                this.pageSize = pageSize;
                this.parser = parser;
                this.totalAvailable = totalAvailable;
                this.pageNumber = pageNumber;
                this.finished = finished;
                this.pages = pages;
            }
            public override FSharpAsync<Unit> Invoke(string responseHttp)
            {
                // If parsing throws, the exception fails the whole async: finished and the counter
                // stay unchanged and no further requests are made.
                a page = parser.Invoke(responseHttp);
                // The total is read from every page, so the most recent page's figure decides.
                // With pageSize 0 the product is always 0, so this becomes true only once
                // totalAvailable reports 0 or less.
                finished.contents = pageNumber.contents * pageSize >= totalAvailable.Invoke(page);
                pageNumber.contents = pageNumber.contents + 1;
                // The final page is stored as well; the stop decision does not discard the page it
                // was made on.
                pages.Add(page);
                // Zero completes the step with unit so the While loop can check its guard again.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
        }
        /// <summary>
        /// Async body of one loop iteration. It runs the HTTP string computation and passes the
        /// result to the PageAccumulator, so parsing and counting happen only after the response
        /// text has arrived.
        /// </summary>
        [System.Serializable]
        internal sealed class PageStringBinding : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>, Microsoft.FSharp.Control.AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<string> computation;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal PageStringBinding(FSharpAsync<string> computation, FSharpFunc<string, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }
            public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt)
            {
                // Bind starts computation and continues with binder on its result; a failure skips
                // the binder and propagates to ctxt.
                return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<Microsoft.FSharp.Core.Unit, string>(ctxt, this.computation, this.binder);
            }
        }
        /// <summary>
        /// Builds the async for one iteration. It is wrapped in Delay inside the While, so Invoke
        /// runs again on every iteration and reads the counter's current value; without the Delay,
        /// the page-1 request would be built once and repeated.
        /// </summary>
        [System.Serializable]
        internal sealed class PageFetchLoop<a> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>>
        {
            public FSharpFunc<int, FSharpFunc<int, FSharpAsync<string>>> asyncRequestString;
            public int pageSize;
            public FSharpFunc<string, a> parser;
            public FSharpFunc<a, int> totalAvailable;
            public FSharpRef<int> pageNumber;
            public FSharpRef<bool> finished;
            public List<a> pages;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal PageFetchLoop(FSharpFunc<int, FSharpFunc<int, FSharpAsync<string>>> asyncRequestString, int pageSize, FSharpFunc<string, a> parser, FSharpFunc<a, int> totalAvailable, FSharpRef<int> pageNumber, FSharpRef<bool> finished, List<a> pages)
            {
                this.asyncRequestString = asyncRequestString;
                this.pageSize = pageSize;
                this.parser = parser;
                this.totalAvailable = totalAvailable;
                this.pageNumber = pageNumber;
                this.finished = finished;
                this.pages = pages;
            }
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // InvokeFast supplies both curried arguments in one call: page size first, then
                // the current page number, matching the parameter order of requestString.
                FSharpAsync<string> computation = global::Microsoft.FSharp.Core.FSharpFunc<int, int>.InvokeFast<FSharpAsync<string>>(this.asyncRequestString, this.pageSize, this.pageNumber.contents);
                // A new accumulator for each iteration, but all its fields point at the same
                // shared cells and list.
                FSharpFunc<string, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder = new Common.PageAccumulator<a>(this.pageSize, this.parser, this.totalAvailable, this.pageNumber, this.finished, this.pages);
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Microsoft.FSharp.Core.Unit>(new Common.PageStringBinding(computation, binder));
            }
        }
        /// <summary>
        /// Completes an async at once with the stored sequence through the success continuation; it
        /// does no other work.
        /// </summary>
        [System.Serializable]
        internal sealed class SuccessWithValue<a> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<System.Collections.Generic.IEnumerable<a>>, Microsoft.FSharp.Control.AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public IEnumerable<a> value;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal SuccessWithValue(IEnumerable<a> value)
            {
                this.value = value;
            }
            public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<System.Collections.Generic.IEnumerable<a>> ctxt)
            {
                return ctxt.OnSuccess(this.value);
            }
        }
        /// <summary>
        /// Returns the shared list after the loop ends. The list object itself is handed back, so
        /// the result is the same instance the accumulator filled.
        /// </summary>
        [System.Serializable]
        internal sealed class PagesAsyncProvider<a> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<a>>>
        {
            public List<a> pages;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal PagesAsyncProvider(List<a> pages)
            {
                this.pages = pages;
            }
            public override FSharpAsync<IEnumerable<a>> Invoke(Unit unitVar)
            {
                // An upcast only; no copy of the list is made.
                IEnumerable<a> value = this.pages;
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<IEnumerable<a>>(new Common.SuccessWithValue<a>(value));
            }
        }
        /// <summary>
        /// Second half of the fetch sequence: it ignores the loop's unit result and continues with
        /// the delayed read of the page list that was built before the loop ran.
        /// </summary>
        [System.Serializable]
        internal sealed class ContinuationAfterLoop<a> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<a>>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<IEnumerable<a>> computation2;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ContinuationAfterLoop(FSharpAsync<IEnumerable<a>> computation2)
            {
                this.computation2 = computation2;
            }
            public override FSharpAsync<IEnumerable<a>> Invoke(Unit unitVar0)
            {
                return this.computation2;
            }
        }
        /// <summary>
        /// Runs the While loop to completion, then the continuation. An exception in any iteration
        /// skips the continuation and fails the async.
        /// </summary>
        [System.Serializable]
        internal sealed class SequencedLoop<a> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<System.Collections.Generic.IEnumerable<a>>, Microsoft.FSharp.Control.AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<a>>> part2;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal SequencedLoop(FSharpAsync<Unit> computation1, FSharpFunc<Unit, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<a>>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }
            public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<System.Collections.Generic.IEnumerable<a>> ctxt)
            {
                return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<System.Collections.Generic.IEnumerable<a>, Microsoft.FSharp.Core.Unit>(ctxt, this.computation1, this.part2);
            }
        }
        /// <summary>
        /// Body of the async that fetchPages returns. Delay runs Invoke each time that async
        /// starts, so the state created below is never shared between runs.
        /// </summary>
        [System.Serializable]
        internal sealed class PaginatedPagesAsync<a> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<a>>>
        {
            public FSharpFunc<int, FSharpFunc<int, FSharpAsync<string>>> asyncRequestString;
            public int pageSize;
            public FSharpFunc<string, a> parser;
            public FSharpFunc<a, int> totalAvailable;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal PaginatedPagesAsync(FSharpFunc<int, FSharpFunc<int, FSharpAsync<string>>> asyncRequestString, int pageSize, FSharpFunc<string, a> parser, FSharpFunc<a, int> totalAvailable)
            {
                this.asyncRequestString = asyncRequestString;
                this.pageSize = pageSize;
                this.parser = parser;
                this.totalAvailable = totalAvailable;
            }
            public override FSharpAsync<IEnumerable<a>> Invoke(Unit unitVar)
            {
                // The counter starts at 1, so the first request asks for page 1.
                FSharpRef<int> pageNumber = new FSharpRef<int>(1);
                // Starting at false means the loop always sends at least one request, even when
                // the total turns out to be 0.
                FSharpRef<bool> finished = new FSharpRef<bool>(false);
                List<a> pages = new List<a>();
                // The guard and the delayed body receive the same finished cell, counter and list.
                // This loop is the first half of the returned computation.
                FSharpAsync<Unit> computation1 = global::Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.While(new Common.NotFinishedCondition(finished), global::Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new Common.PageFetchLoop<a>(this.asyncRequestString, this.pageSize, this.parser, this.totalAvailable, pageNumber, finished, pages)));
                // Delayed so the list is read only when the continuation runs, after the loop has
                // finished.
                FSharpAsync<IEnumerable<a>> part = global::Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<IEnumerable<a>>(new Common.PagesAsyncProvider<a>(pages));
                FSharpFunc<Unit, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<a>>> part2 = new Common.ContinuationAfterLoop<a>(part);
                // Loop first, then the list: the caller gets the pages only after the last page
                // has been parsed.
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<IEnumerable<a>>(new Common.SequencedLoop<a>(computation1, part2));
            }
        }
        [System.Serializable]
        internal sealed class PaginationInfoGetter<Response, Pagination> : Microsoft.FSharp.Core.FSharpFunc<Response, Pagination>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal PaginationInfoGetter()
            {
            }
            public override Pagination Invoke(Response response)
            {
                throw new NotSupportedException("Dynamic invocation of get_Pagination is not supported");
            }
            /// <summary>
            /// A single stateless instance per type-argument pair, reused by every call to
            /// PaginateTableauResponseRaw.
            /// </summary>
            internal static readonly Common.PaginationInfoGetter<Response, Pagination> Instance = new Common.PaginationInfoGetter<Response, Pagination>();
        }
        [System.Serializable]
        internal sealed class TotalAvailableGetter<Pagination> : Microsoft.FSharp.Core.FSharpFunc<Pagination, int>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal TotalAvailableGetter()
            {
            }
            public override int Invoke(Pagination pagination)
            {
                throw new NotSupportedException("Dynamic invocation of get_TotalAvailable is not supported");
            }
            /// <summary>
            /// Shared instance, one per Pagination type, passed as the total function by
            /// PaginateTableauResponseRaw.
            /// </summary>
            internal static readonly Common.TotalAvailableGetter<Pagination> Instance = new Common.TotalAvailableGetter<Pagination>();
        }
        [System.Serializable]
        internal sealed class IdGetter<ResponseItem, ItemId> : Microsoft.FSharp.Core.FSharpFunc<ResponseItem, ItemId>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal IdGetter()
            {
            }
            public override ItemId Invoke(ResponseItem element)
            {
                throw new NotSupportedException("Dynamic invocation of get_Id is not supported");
            }
            /// <summary>
            /// Shared instance, one per item and id type pair, used as the id function for
            /// de-duplication.
            /// </summary>
            internal static readonly Common.IdGetter<ResponseItem, ItemId> Instance = new Common.IdGetter<ResponseItem, ItemId>();
        }
        /// <summary>
        /// Composes the two getters into the response-to-total function that ResponseAccumulator
        /// needs: it first takes the pagination part of the response, then that part's total.
        /// </summary>
        [System.Serializable]
        internal sealed class TotalAvailableFromPagination<Response, Pagination> : Microsoft.FSharp.Core.FSharpFunc<Response, int>
        {
            public FSharpFunc<Response, Pagination> paginationInfo;
            public FSharpFunc<Pagination, int> totalAvailable;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal TotalAvailableFromPagination(FSharpFunc<Response, Pagination> paginationInfo, FSharpFunc<Pagination, int> totalAvailable)
            {
                this.paginationInfo = paginationInfo;
                this.totalAvailable = totalAvailable;
            }
            public override int Invoke(Response x)
            {
                // Applied once to every parsed response, during that response's stop test.
                return this.totalAvailable.Invoke(this.paginationInfo.Invoke(x));
            }
        }
        /// <summary>
        /// Guard for the PaginateTableauResponseRaw loop; it plays the role of NotFinishedCondition
        /// over that loop's own finished cell.
        /// </summary>
        [System.Serializable]
        internal sealed class NotFinishedFlagCondition : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, bool>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpRef<bool> finished;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NotFinishedFlagCondition(FSharpRef<bool> finished)
            {
                this.finished = finished;
            }
            public override bool Invoke(Microsoft.FSharp.Core.Unit unitVar)
            {
                return !finished.contents;
            }
        }
        /// <summary>
        /// Per-page step of the Raw loop. It uses the same stop rule as PageAccumulator, but the
        /// total comes from the composed response-to-total function. Example: pageSize 50 with a
        /// reported total of 120 gives products 50, 100 and 150, so three responses are requested
        /// and kept.
        /// </summary>
        [System.Serializable]
        internal sealed class ResponseAccumulator<Response, Pagination> : Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>>
        {
            public FSharpFunc<string, Response> parser;
            public int pageSize;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Response, int> totalAvailable;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpRef<int> pageNumber;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpRef<bool> finished;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public List<Response> pages;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ResponseAccumulator(FSharpFunc<string, Response> parser, int pageSize, FSharpFunc<Response, int> totalAvailable, FSharpRef<int> pageNumber, FSharpRef<bool> finished, List<Response> pages)
            {
                this.parser = parser;
                this.pageSize = pageSize;
                this.totalAvailable = totalAvailable;
                this.pageNumber = pageNumber;
                this.finished = finished;
                this.pages = pages;
            }
            public override FSharpAsync<Unit> Invoke(string responseHttp)
            {
                Response item = parser.Invoke(responseHttp);
                // Evaluated before the increment, so the product is the number of items covered up
                // to and including this page.
                finished.contents = pageNumber.contents * pageSize >= totalAvailable.Invoke(item);
                pageNumber.contents = pageNumber.contents + 1;
                // Every parsed response is kept, including the last one, so the later
                // de-duplication sees all of their items.
                pages.Add(item);
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
        }
        /// <summary>
        /// Chains one Raw-loop request to its ResponseAccumulator; the response is parsed only
        /// after its text has arrived.
        /// </summary>
        [System.Serializable]
        internal sealed class ResponseStringBinding : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>, Microsoft.FSharp.Control.AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<string> computation;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ResponseStringBinding(FSharpAsync<string> computation, FSharpFunc<string, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }
            public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt)
            {
                return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<Microsoft.FSharp.Core.Unit, string>(ctxt, this.computation, this.binder);
            }
        }
        /// <summary>
        /// One iteration of the Raw loop. Delay rebuilds it on each iteration, so it requests the
        /// counter's current page with the caller's pageSize.
        /// </summary>
        [System.Serializable]
        internal sealed class ResponsePageFetchLoop<Response, Pagination> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>>
        {
            public FSharpFunc<int, FSharpFunc<int, FSharpAsync<string>>> asyncRequestString;
            public FSharpFunc<string, Response> parser;
            public int pageSize;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Response, int> totalAvailable;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpRef<int> pageNumber;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpRef<bool> finished;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public List<Response> pages;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ResponsePageFetchLoop(FSharpFunc<int, FSharpFunc<int, FSharpAsync<string>>> asyncRequestString, FSharpFunc<string, Response> parser, int pageSize, FSharpFunc<Response, int> totalAvailable, FSharpRef<int> pageNumber, FSharpRef<bool> finished, List<Response> pages)
            {
                this.asyncRequestString = asyncRequestString;
                this.parser = parser;
                this.pageSize = pageSize;
                this.totalAvailable = totalAvailable;
                this.pageNumber = pageNumber;
                this.finished = finished;
                this.pages = pages;
            }
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // The page size sent here is the same field the accumulator uses in its stop test,
                // which keeps request and count consistent.
                FSharpAsync<string> computation = global::Microsoft.FSharp.Core.FSharpFunc<int, int>.InvokeFast<FSharpAsync<string>>(this.asyncRequestString, this.pageSize, this.pageNumber.contents);
                FSharpFunc<string, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder = new Common.ResponseAccumulator<Response, Pagination>(this.parser, this.pageSize, this.totalAvailable, this.pageNumber, this.finished, this.pages);
                return
                    global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Microsoft.FSharp.Core.Unit>(
                    new Common.ResponseStringBinding(computation, binder));
            }
        }
        /// <summary>
        /// Completes an async immediately with the collected responses.
        /// </summary>
        [System.Serializable]
        internal sealed class ResponsesSuccessResult<Response, Pagination> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<System.Collections.Generic.IEnumerable<Response>>, Microsoft.FSharp.Control.AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public IEnumerable<Response> value;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ResponsesSuccessResult(IEnumerable<Response> value)
            {
                this.value = value;
            }
            public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<System.Collections.Generic.IEnumerable<Response>> ctxt)
            {
                return ctxt.OnSuccess(this.value);
            }
        }
        /// <summary>
        /// Returns the filled response list after the loop ends, without copying it.
        /// </summary>
        [System.Serializable]
        internal sealed class ResponsesAsyncProvider<Response, Pagination> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<Response>>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public List<Response> pages;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ResponsesAsyncProvider(List<Response> pages)
            {
                this.pages = pages;
            }
            public override FSharpAsync<IEnumerable<Response>> Invoke(Unit unitVar)
            {
                IEnumerable<Response> value = this.pages;
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<IEnumerable<Response>>(new Common.ResponsesSuccessResult<Response, Pagination>(value));
            }
        }
        /// <summary>
        /// Continuation that ignores the loop's unit result and yields the delayed read of the
        /// response list.
        /// </summary>
        [System.Serializable]
        internal sealed class ResponsesContinuation<Response, Pagination> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<Response>>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<IEnumerable<Response>> computation2;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ResponsesContinuation(FSharpAsync<IEnumerable<Response>> computation2)
            {
                this.computation2 = computation2;
            }
            public override FSharpAsync<IEnumerable<Response>> Invoke(Unit unitVar0)
            {
                return this.computation2;
            }
        }
        /// <summary>
        /// Sequences the Raw fetch loop and the read of its list; a failure in any request or parse
        /// skips the read.
        /// </summary>
        [System.Serializable]
        internal sealed class ResponsesSequencedLoop<Response, Pagination> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<System.Collections.Generic.IEnumerable<Response>>, Microsoft.FSharp.Control.AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<Response>>> part2;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ResponsesSequencedLoop(FSharpAsync<Unit> computation1, FSharpFunc<Unit, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<Response>>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }
            public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<System.Collections.Generic.IEnumerable<Response>> ctxt)
            {
                return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<System.Collections.Generic.IEnumerable<Response>, Microsoft.FSharp.Core.Unit>(ctxt, this.computation1, this.part2);
            }
        }
        /// <summary>
        /// Fetch stage of PaginateTableauResponseRaw: it collects every parsed response into a new
        /// list on each run and yields that list. Items inside the responses are not examined here.
        /// </summary>
        [System.Serializable]
        internal sealed class ResponsesPaginatedAsync<Response, Pagination> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<Response>>>
        {
            public FSharpFunc<int, FSharpFunc<int, FSharpAsync<string>>> asyncRequestString;
            public FSharpFunc<string, Response> parser;
            public int pageSize;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Response, int> totalAvailable;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ResponsesPaginatedAsync(FSharpFunc<int, FSharpFunc<int, FSharpAsync<string>>> asyncRequestString, FSharpFunc<string, Response> parser, int pageSize, FSharpFunc<Response, int> totalAvailable)
            {
                this.asyncRequestString = asyncRequestString;
                this.parser = parser;
                this.pageSize = pageSize;
                this.totalAvailable = totalAvailable;
            }
            public override FSharpAsync<IEnumerable<Response>> Invoke(Unit unitVar)
            {
                // Page numbering starts at 1 for the first request, just as in fetchPages.
                FSharpRef<int> pageNumber = new FSharpRef<int>(1);
                FSharpRef<bool> finished = new FSharpRef<bool>(false);
                // Filled by ResponseAccumulator in request order and returned as-is.
                List<Response> pages = new List<Response>();
                // Guard and body share the finished cell, the counter and the list, so the
                // accumulator's writes steer both the next request and the loop's end.
                FSharpAsync<Unit> computation1 = global::Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.While(new Common.NotFinishedFlagCondition(finished), global::Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new Common.ResponsePageFetchLoop<Response, Pagination>(this.asyncRequestString, this.parser, this.pageSize, this.totalAvailable, pageNumber, finished, pages)));
                FSharpAsync<IEnumerable<Response>> part = global::Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<IEnumerable<Response>>(new Common.ResponsesAsyncProvider<Response, Pagination>(pages));
                FSharpFunc<Unit, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<Response>>> part2 = new Common.ResponsesContinuation<Response, Pagination>(part);
                return
                    global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<IEnumerable<Response>>(
                    new Common.ResponsesSequencedLoop<Response, Pagination>(computation1, part2));
            }
        }
        /// <summary>
        /// Lazy sequence over the collected responses. It yields each item of
        /// innerElements(response), response by response, and skips any item whose elementId was
        /// already produced. StateCode records where to resume: 0 not started, 1 between responses,
        /// 2 item enumerator just opened, 3 an item was just yielded, 4 finished and released.
        /// Example: responses whose arrays have ids [1,2] and [2,3] yield the items with ids 1, 2
        /// and 3, and the second item with id 2 is skipped.
        /// </summary>
        [System.Serializable]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        [System.Runtime.CompilerServices.SpecialName]
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
        internal sealed class UniqueItemSequence<Response, Pagination, ResponseItem, ItemId> : Microsoft.FSharp.Core.CompilerServices.GeneratedSequenceBase<ResponseItem>
        {
            public FSharpFunc<Response, ResponseItem[]> innerElements;
            public FSharpFunc<ResponseItem, ItemId> elementId;
            /// <summary>
            /// The collected responses; every fresh enumerator walks them again from the start.
            /// </summary>
            public IEnumerable<Response> responses;
            /// <summary>
            /// Ids yielded so far in the current enumeration. It is created on the first MoveNext
            /// and dropped at the end, so each enumeration de-duplicates on its own.
            /// </summary>
            public HashSet<ItemId> seenItems;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public IEnumerator<Response> @enum;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public IEnumerator<ResponseItem> enum0;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public int StateCode;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public ResponseItem current;
            public UniqueItemSequence(
            FSharpFunc<Response, ResponseItem[]> innerElements, FSharpFunc<ResponseItem, ItemId> elementId, IEnumerable<Response> responses, HashSet<ItemId> seenItems, IEnumerator<Response> @enum, IEnumerator<ResponseItem> enum0, int pc, ResponseItem current)
            {
                this.innerElements = innerElements;
                this.elementId = elementId;
                this.responses = responses;
                this.seenItems = seenItems;
                this.@enum = @enum;
                this.enum0 = enum0;
                this.StateCode = pc;
                this.current = current;
            }
            /// <summary>
            /// Returns 1 with the next unseen item in current, or 0 once every response is
            /// exhausted. Entering in state 3 resumes the open item enumerator, and state 0 first
            /// creates the id set and the outer enumerator. State 2 releases the item enumerator
            /// and moves to the next response. States 1 and 4 go straight to the finishing step.
            /// </summary>
            public override int GenerateNext(ref IEnumerable<ResponseItem> next)
            {
                int state = this.StateCode;
                if (state != 1 && state != 4)
                {
                    if (state == 2)
                    {
                        StateCode = 1;
                        Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.Dispose<IEnumerator<ResponseItem>>(enum0);
                        enum0 = null;
                    }
                    else if (state != 3)
                    {
                        // State 0 means this is the first call on this enumerator.
                        seenItems = new HashSet<ItemId>();
                        @enum = responses.GetEnumerator();
                        StateCode = 1;
                    }
                    // Only state 3 continues the current item enumerator; this flag keeps the
                    // outer MoveNext from being called in that case, so no response is skipped.
                    bool itemsOpen = state == 3;
                    while (itemsOpen || @enum.MoveNext())
                    {
                        if (!itemsOpen)
                        {
                            Response response = @enum.Current;
                            // innerElements runs here, during enumeration and not while pages are
                            // fetched, so an exception from it surfaces from MoveNext.
                            enum0 = ((IEnumerable<ResponseItem>)innerElements.Invoke(response)).GetEnumerator();
                            StateCode = 2;
                        }
                        itemsOpen = false;
                        while (enum0.MoveNext())
                        {
                            ResponseItem item = enum0.Current;
                            // HashSet.Add returns false for an id already present, so only the
                            // first item with each id is yielded. Later items with the same id are
                            // skipped even if their other data differ.
                            if (seenItems.Add(elementId.Invoke(item)))
                            {
                                // State 3 before returning means the next call resumes this same
                                // item enumerator, after the item just returned.
                                StateCode = 3;
                                this.current = item;
                                return 1;
                            }
                        }
                        // The item array is exhausted: release its enumerator and loop on to the
                        // next response.
                        StateCode = 1;
                        Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.Dispose<IEnumerator<ResponseItem>>(enum0);
                        enum0 = null;
                    }
                }
                // Reached on exhaustion or on entry in state 1. It releases the outer enumerator
                // and the id set once; entering again in state 4 skips this.
                if (state != 4)
                {
                    StateCode = 4;
                    Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.Dispose<IEnumerator<Response>>(@enum);
                    @enum = null;
                    seenItems = null;
                }
                // After the end, LastGenerated yields the default value rather than the final
                // item.
                this.current = default(ResponseItem);
                return 0;
            }
            /// <summary>
            /// Releases whatever enumerators are still open when enumeration stops early. StateCode
            /// is changed before each Dispose, so a Dispose that throws is not retried and the loop
            /// still reaches state 4. Only the last exception caught is rethrown, after cleanup has
            /// finished.
            /// </summary>
            public override void Close()
            {
                Exception exception = null;
                while (this.StateCode != 4)
                {
                    try
                    {
                        int state = this.StateCode;
                        // State 0 has opened nothing, so there is nothing to dispose.
                        if (state != 0)
                        {
                            // States 2 and 3 still hold an item enumerator, which is released
                            // before the outer one.
                            if (state != 1)
                            {
                                StateCode = 1;
                                Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.Dispose<IEnumerator<ResponseItem>>(enum0);
                            }
                            StateCode = 4;
                            Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.Dispose<IEnumerator<Response>>(@enum);
                        }
                        StateCode = 4;
                        this.current = default(ResponseItem);
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                    }
                }
                if (exception != null)
                {
                    throw exception;
                }
            }
            /// <summary>
            /// True in any state other than 0 and 4, that is, whenever an enumerator may still be
            /// open and Close has work to do.
            /// </summary>
            public override bool CheckClose
            {
                get
                {
                    int state = this.StateCode;
                    if (state == 0 || state == 4)
                    {
                        return false;
                    }
                    return true;
                }
            }
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            public override ResponseItem LastGenerated
            {
                get
                {
                    return this.current;
                }
            }
            /// <summary>
            /// Each new enumeration starts in state 0 with no id set and no enumerators, sharing
            /// only the two functions and the responses. The responses are walked again, not
            /// fetched again.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            public override IEnumerator<ResponseItem> GetFreshEnumerator()
            {
                ResponseItem current = default(ResponseItem);
                return new Common.UniqueItemSequence<Response, Pagination, ResponseItem, ItemId>(this.innerElements, this.elementId, this.responses, null, null, null, 0, current);
            }
        }
        /// <summary>
        /// Completes the async immediately with the de-duplicating sequence.
        /// </summary>
        [System.Serializable]
        internal sealed class UniqueItemsSuccessResult<ResponseItem, ItemId> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<System.Collections.Generic.IEnumerable<ResponseItem>>, Microsoft.FSharp.Control.AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public IEnumerable<ResponseItem> value;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal UniqueItemsSuccessResult(IEnumerable<ResponseItem> value)
            {
                this.value = value;
            }
            public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<System.Collections.Generic.IEnumerable<ResponseItem>> ctxt)
            {
                return ctxt.OnSuccess(this.value);
            }
        }
        /// <summary>
        /// Second stage of the Raw pipeline. It wraps the collected responses in a
        /// UniqueItemSequence without enumerating it and completes the async with it at once. The
        /// cost of de-duplication, and any errors from innerElements or elementId, therefore appear
        /// only when the caller enumerates.
        /// </summary>
        [System.Serializable]
        internal sealed class UniqueItemsAsyncProvider<Response, Pagination, ResponseItem, ItemId> : Microsoft.FSharp.Core.FSharpFunc<IEnumerable<Response>, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<ResponseItem>>>
        {
            public FSharpFunc<Response, ResponseItem[]> innerElements;
            public FSharpFunc<ResponseItem, ItemId> elementId;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal UniqueItemsAsyncProvider(FSharpFunc<Response, ResponseItem[]> innerElements, FSharpFunc<ResponseItem, ItemId> elementId)
            {
                this.innerElements = innerElements;
                this.elementId = elementId;
            }
            public override FSharpAsync<IEnumerable<ResponseItem>> Invoke(IEnumerable<Response> responses)
            {
                IEnumerable<ResponseItem> value;
                ResponseItem current = default(ResponseItem);
                // State 0 and null enumerators: the sequence starts from scratch on its first
                // MoveNext.
                value = (new Common.UniqueItemSequence<Response, Pagination, ResponseItem, ItemId>(innerElements, elementId, responses, null, null, null, 0, current));
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<IEnumerable<ResponseItem>>(new Common.UniqueItemsSuccessResult<ResponseItem, ItemId>(value));
            }
        }
        /// <summary>
        /// Chains the fetch stage to the wrapping stage: the response list produced by the first
        /// async becomes the argument of UniqueItemsAsyncProvider.
        /// </summary>
        [System.Serializable]
        internal sealed class UniqueItemsBinding<Response, Pagination, ResponseItem, ItemId> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<System.Collections.Generic.IEnumerable<ResponseItem>>, Microsoft.FSharp.Control.AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<System.Collections.Generic.IEnumerable<Response>> computation;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<System.Collections.Generic.IEnumerable<Response>, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<ResponseItem>>> binder;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal UniqueItemsBinding(FSharpAsync<System.Collections.Generic.IEnumerable<Response>> computation, FSharpFunc<System.Collections.Generic.IEnumerable<Response>, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<ResponseItem>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }
            public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<System.Collections.Generic.IEnumerable<ResponseItem>> ctxt)
            {
                return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<System.Collections.Generic.IEnumerable<ResponseItem>, System.Collections.Generic.IEnumerable<Response>>(ctxt, this.computation, this.binder);
            }
        }
        /// <summary>
        /// Body of the async returned by PaginateTableauResponseRaw. It holds every function and
        /// the page size until the async runs, then builds the fetch stage and binds it to the
        /// wrapping stage.
        /// </summary>
        [System.Serializable]
        internal sealed class UniqueItemsPaginatedFetch<Response, Pagination, ResponseItem, ItemId> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<ResponseItem>>>
        {
            public FSharpFunc<int, FSharpFunc<int, FSharpAsync<string>>> asyncRequestString;
            public FSharpFunc<string, Response> parser;
            public FSharpFunc<Response, ResponseItem[]> innerElements;
            public int pageSize;
            public FSharpFunc<Response, Pagination> paginationInfo;
            public FSharpFunc<Pagination, int> totalAvailable;
            public FSharpFunc<ResponseItem, ItemId> elementId;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal UniqueItemsPaginatedFetch(FSharpFunc<int, FSharpFunc<int, FSharpAsync<string>>> asyncRequestString, FSharpFunc<string, Response> parser, FSharpFunc<Response, ResponseItem[]> innerElements, int pageSize, FSharpFunc<Response, Pagination> paginationInfo, FSharpFunc<Pagination, int> totalAvailable, FSharpFunc<ResponseItem, ItemId> elementId)
            {
                this.asyncRequestString = asyncRequestString;
                this.parser = parser;
                this.innerElements = innerElements;
                this.pageSize = pageSize;
                this.paginationInfo = paginationInfo;
                this.totalAvailable = totalAvailable;
                this.elementId = elementId;
            }
            public override FSharpAsync<IEnumerable<ResponseItem>> Invoke(Unit unitVar)
            {
                FSharpAsync<IEnumerable<Response>> computation;
                // Applied to every parsed response, so the total reported by the latest page
                // decides each stop test.
                FSharpFunc<Response, int> totalAvailableFromFirstResponse = new Common.TotalAvailableFromPagination<Response, Pagination>(this.paginationInfo, this.totalAvailable);
                // Delayed so the counter, flag and list are created only when this stage runs.
                computation = (global::Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<IEnumerable<Response>>(new Common.ResponsesPaginatedAsync<Response, Pagination>(this.asyncRequestString, this.parser, this.pageSize, totalAvailableFromFirstResponse)));
                FSharpFunc<IEnumerable<Response>, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<ResponseItem>>> binder = new Common.UniqueItemsAsyncProvider<Response, Pagination, ResponseItem, ItemId>(this.innerElements, this.elementId);
                // Fetch first, then wrap; the result completes only after the last page has been
                // parsed.
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<IEnumerable<ResponseItem>>(new Common.UniqueItemsBinding<Response, Pagination, ResponseItem, ItemId>(computation, binder));
            }
        }
        /// <summary>
        /// A two-argument function over requestString with url and token fixed. Deriving from the
        /// optimized two-argument closure lets InvokeFast pass page size and page number in a
        /// single call.
        /// </summary>
        [System.Serializable]
        internal sealed class PageRequester : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<int, int, Microsoft.FSharp.Control.FSharpAsync<string>>
        {
            public string url;
            public string token;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal PageRequester(string url, string token)
            {
                this.url = url;
                this.token = token;
            }
            public override FSharpAsync<string> Invoke(int pageSize, int pageNumber)
            {
                // Each call builds a new request async; nothing is cached between pages.
                return Common.requestString(this.url, this.token, pageSize, pageNumber);
            }
        }
        [System.Serializable]
        internal sealed class ResponsePaginationInfoGetter<Response, a> : Microsoft.FSharp.Core.FSharpFunc<Response, a>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ResponsePaginationInfoGetter()
            {
            }
            public override a Invoke(Response response)
            {
                throw new NotSupportedException("Dynamic invocation of get_Pagination is not supported");
            }
            /// <summary>
            /// A single shared instance per type-argument pair, passed by PaginateTableauResponse
            /// as the pagination function.
            /// </summary>
            internal static readonly Common.ResponsePaginationInfoGetter<Response, a> Instance = new Common.ResponsePaginationInfoGetter<Response, a>();
        }
        [System.Serializable]
        internal sealed class PaginationTotalGetter<a> : Microsoft.FSharp.Core.FSharpFunc<a, int>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal PaginationTotalGetter()
            {
            }
            public override int Invoke(a pagination)
            {
                throw new NotSupportedException("Dynamic invocation of get_TotalAvailable is not supported");
            }
            /// <summary>
            /// Shared instance per pagination type, used by PaginateTableauResponse as the total
            /// function.
            /// </summary>
            internal static readonly Common.PaginationTotalGetter<a> Instance = new Common.PaginationTotalGetter<a>();
        }
        [System.Serializable]
        internal sealed class ItemIdGetter<ResponseItem, b> : Microsoft.FSharp.Core.FSharpFunc<ResponseItem, b>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ItemIdGetter()
            {
            }
            public override b Invoke(ResponseItem element)
            {
                throw new NotSupportedException("Dynamic invocation of get_Id is not supported");
            }
            /// <summary>
            /// Shared instance per item and id type pair, used by PaginateTableauResponse as the id
            /// function.
            /// </summary>
            internal static readonly Common.ItemIdGetter<ResponseItem, b> Instance = new Common.ItemIdGetter<ResponseItem, b>();
        }
        /// <summary>
        /// Response-to-total function for the URL-based entry point: it reads the pagination part
        /// of a response, then that part's total. It is applied to every parsed response.
        /// </summary>
        [System.Serializable]
        internal sealed class PaginationTotalAvailable<Response, a> : Microsoft.FSharp.Core.FSharpFunc<Response, int>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Microsoft.FSharp.Core.FSharpFunc<Response, a> paginationInfo;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Microsoft.FSharp.Core.FSharpFunc<a, int> totalAvailable;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal PaginationTotalAvailable(Microsoft.FSharp.Core.FSharpFunc<Response, a> paginationInfo, Microsoft.FSharp.Core.FSharpFunc<a, int> totalAvailable)
            {
                this.paginationInfo = paginationInfo;
                this.totalAvailable = totalAvailable;
            }
            public override int Invoke(Response x)
            {
                return totalAvailable.Invoke(paginationInfo.Invoke(x));
            }
        }
        /// <summary>
        /// Loop guard for PaginateTableauResponse. Each check reads the shared finished cell that
        /// HundredPageAccumulator writes.
        /// </summary>
        [System.Serializable]
        internal sealed class NotFinishedGuard : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, bool>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Microsoft.FSharp.Core.FSharpRef<bool> finished;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal NotFinishedGuard(Microsoft.FSharp.Core.FSharpRef<bool> finished)
            {
                this.finished = finished;
            }
            public override bool Invoke(Microsoft.FSharp.Core.Unit unitVar)
            {
                return !finished.contents;
            }
        }
        /// <summary>
        /// Per-page step with the page size fixed at 100: stop once pageNumber times 100 reaches
        /// the total. With a total of 250, pages 1 and 2 give 100 and 200, and page 3 gives 300
        /// &gt;= 250, so three responses are kept. A total of 100 stops after page 1.
        /// </summary>
        [System.Serializable]
        internal sealed class HundredPageAccumulator<Response, a> : Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>>
        {
            public FSharpFunc<string, Response> parser;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Response, int> totalAvailable;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpRef<int> pageNumber;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpRef<bool> finished;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public List<Response> pages;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal HundredPageAccumulator(FSharpFunc<string, Response> parser, FSharpFunc<Response, int> totalAvailable, FSharpRef<int> pageNumber, FSharpRef<bool> finished, List<Response> pages)
            {
                this.parser = parser;
                this.totalAvailable = totalAvailable;
                this.pageNumber = pageNumber;
                this.finished = finished;
                this.pages = pages;
            }
            public override FSharpAsync<Unit> Invoke(string responseHttp)
            {
                Response response = parser.Invoke(responseHttp);
                // The literal 100 here must match the 100 sent in HundredPageFetchLoop; if the two
                // differ, the loop stops too early or requests extra pages.
                finished.contents = pageNumber.contents * 100 >= totalAvailable.Invoke(response);
                pageNumber.contents = pageNumber.contents + 1;
                // The final response is stored too, so its items take part in de-duplication.
                pages.Add(response);
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
        }
        /// <summary>
        /// Chains one request of the URL-based loop to its HundredPageAccumulator.
        /// </summary>
        [System.Serializable]
        internal sealed class HundredPageStringBinding : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>, Microsoft.FSharp.Control.AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<string> computation;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal HundredPageStringBinding(FSharpAsync<string> computation, FSharpFunc<string, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }
            public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt)
            {
                return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<Microsoft.FSharp.Core.Unit, string>(ctxt, this.computation, this.binder);
            }
        }
        /// <summary>
        /// One iteration of the URL-based loop. Delay rebuilds it on each iteration so it requests
        /// the counter's current page.
        /// </summary>
        [System.Serializable]
        internal sealed class HundredPageFetchLoop<Response, a> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>>
        {
            public FSharpFunc<string, Response> parser;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<int, FSharpFunc<int, FSharpAsync<string>>> asyncRequestString;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Response, int> totalAvailable;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpRef<int> pageNumber;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpRef<bool> finished;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public List<Response> pages;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal HundredPageFetchLoop(FSharpFunc<string, Response> parser, FSharpFunc<int, FSharpFunc<int, FSharpAsync<string>>> asyncRequestString, FSharpFunc<Response, int> totalAvailable, FSharpRef<int> pageNumber, FSharpRef<bool> finished, List<Response> pages)
            {
                this.parser = parser;
                this.asyncRequestString = asyncRequestString;
                this.totalAvailable = totalAvailable;
                this.pageNumber = pageNumber;
                this.finished = finished;
                this.pages = pages;
            }
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // Page size 100 is sent with every request; the caller cannot change it.
                FSharpAsync<string> computation = global::Microsoft.FSharp.Core.FSharpFunc<int, int>.InvokeFast<FSharpAsync<string>>(this.asyncRequestString, 100, this.pageNumber.contents);
                FSharpFunc<string, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder = new Common.HundredPageAccumulator<Response, a>(this.parser, this.totalAvailable, this.pageNumber, this.finished, this.pages);
                return
                    global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Microsoft.FSharp.Core.Unit>(
                    new Common.HundredPageStringBinding(computation, binder));
            }
        }
        /// <summary>
        /// Completes an async at once with the collected responses of the URL-based loop.
        /// </summary>
        [System.Serializable]
        internal sealed class HundredPagesSuccessResult<Response, a> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<System.Collections.Generic.IEnumerable<Response>>, Microsoft.FSharp.Control.AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public IEnumerable<Response> value;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal HundredPagesSuccessResult(IEnumerable<Response> value)
            {
                this.value = value;
            }
            public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<System.Collections.Generic.IEnumerable<Response>> ctxt)
            {
                return ctxt.OnSuccess(this.value);
            }
        }
        /// <summary>
        /// Returns the filled response list after the loop, as the same instance without a copy.
        /// </summary>
        [System.Serializable]
        internal sealed class HundredPagesAsyncProvider<Response, a> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<Response>>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public List<Response> pages;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal HundredPagesAsyncProvider(List<Response> pages)
            {
                this.pages = pages;
            }
            public override FSharpAsync<IEnumerable<Response>> Invoke(Unit unitVar)
            {
                IEnumerable<Response> value = this.pages;
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<IEnumerable<Response>>(new Common.HundredPagesSuccessResult<Response, a>(value));
            }
        }
        /// <summary>
        /// Ignores the loop's unit result and continues with the delayed read of the list.
        /// </summary>
        [System.Serializable]
        internal sealed class HundredPagesContinuation<Response, a> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<Response>>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<IEnumerable<Response>> computation2;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal HundredPagesContinuation(FSharpAsync<IEnumerable<Response>> computation2)
            {
                this.computation2 = computation2;
            }
            public override FSharpAsync<IEnumerable<Response>> Invoke(Unit unitVar0)
            {
                return this.computation2;
            }
        }
        /// <summary>
        /// Runs the URL-based fetch loop, then the list read; an exception in any iteration skips
        /// the read.
        /// </summary>
        [System.Serializable]
        internal sealed class HundredPagesSequencedLoop<Response, a> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<System.Collections.Generic.IEnumerable<Response>>, Microsoft.FSharp.Control.AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<Response>>> part2;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal HundredPagesSequencedLoop(FSharpAsync<Unit> computation1, FSharpFunc<Unit, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<Response>>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }
            public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<System.Collections.Generic.IEnumerable<Response>> ctxt)
            {
                return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<System.Collections.Generic.IEnumerable<Response>, Microsoft.FSharp.Core.Unit>(ctxt, this.computation1, this.part2);
            }
        }
        /// <summary>
        /// Fetch stage of PaginateTableauResponse. Each run gets its own counter, flag and list,
        /// and the stage yields every parsed response.
        /// </summary>
        [System.Serializable]
        internal sealed class HundredPagesPaginatedAsync<Response, a> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<Response>>>
        {
            public FSharpFunc<string, Response> parser;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<int, FSharpFunc<int, FSharpAsync<string>>> asyncRequestString;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Response, int> totalAvailable;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal HundredPagesPaginatedAsync(FSharpFunc<string, Response> parser, FSharpFunc<int, FSharpFunc<int, FSharpAsync<string>>> asyncRequestString, FSharpFunc<Response, int> totalAvailable)
            {
                this.parser = parser;
                this.asyncRequestString = asyncRequestString;
                this.totalAvailable = totalAvailable;
            }
            public override FSharpAsync<IEnumerable<Response>> Invoke(Unit unitVar)
            {
                // The first request asks for page 1.
                FSharpRef<int> pageNumber = new FSharpRef<int>(1);
                // Starting false guarantees at least one request.
                FSharpRef<bool> finished = new FSharpRef<bool>(false);
                List<Response> pages = new List<Response>();
                // Guard, per-iteration body and accumulator all share the same three mutable cells
                // created just above.
                FSharpAsync<Unit> computation1 = global::Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.While(new Common.NotFinishedGuard(finished), global::Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new Common.HundredPageFetchLoop<Response, a>(this.parser, this.asyncRequestString, this.totalAvailable, pageNumber, finished, pages)));
                FSharpAsync<IEnumerable<Response>> part = global::Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<IEnumerable<Response>>(new Common.HundredPagesAsyncProvider<Response, a>(pages));
                FSharpFunc<Unit, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<Response>>> part2 = new Common.HundredPagesContinuation<Response, a>(part);
                return
                    global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<IEnumerable<Response>>(
                    new Common.HundredPagesSequencedLoop<Response, a>(computation1, part2));
            }
        }
        /// <summary>
        /// The same de-duplicating walk as UniqueItemSequence, used by PaginateTableauResponse,
        /// with the same states and resumption rules. It yields each item of
        /// innerElements(response) whose id has not been seen yet, in response order and then array
        /// order.
        /// </summary>
        [System.Serializable]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        [System.Runtime.CompilerServices.SpecialName]
        [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
        internal sealed class MappedUniqueItemSequence<Response, a, ResponseItem, b> : Microsoft.FSharp.Core.CompilerServices.GeneratedSequenceBase<ResponseItem>
        {
            public FSharpFunc<Response, ResponseItem[]> innerElements;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<ResponseItem, b> elementId;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public IEnumerable<Response> responses;
            /// <summary>
            /// Ids yielded so far in this enumeration; recreated on each fresh start and released
            /// at the end.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public HashSet<b> seenItems;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public IEnumerator<Response> @enum;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public IEnumerator<ResponseItem> enum0;
            /// <summary>
            /// Resume point: 0 fresh, 1 between responses, 2 item enumerator opened, 3 just
            /// yielded, 4 finished.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public int StateCode;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public ResponseItem current;
            public MappedUniqueItemSequence(
                FSharpFunc<Response, ResponseItem[]> innerElements,
                FSharpFunc<ResponseItem, b> elementId,
                IEnumerable<Response> responses,
                HashSet<b> seenItems,
                IEnumerator<Response> @enum,
                IEnumerator<ResponseItem> enum0,
                int pc,
                ResponseItem current)
            {
                this.innerElements = innerElements;
                this.elementId = elementId;
                this.responses = responses;
                this.seenItems = seenItems;
                this.@enum = @enum;
                this.enum0 = enum0;
                this.StateCode = pc;
                this.current = current;
            }
            /// <summary>
            /// Returns 1 when current holds a newly seen item and 0 once all responses are
            /// exhausted. The state read on entry decides whether to start, resume the open item
            /// enumerator, or finish.
            /// </summary>
            public override int GenerateNext(ref IEnumerable<ResponseItem> next)
            {
                int state = this.StateCode;
                if (state != 1 && state != 4)
                {
                    // State 2 on entry means an item enumerator is open but nothing from it was
                    // yielded; it is released and the walk moves to the next response.
                    if (state == 2)
                    {
                        StateCode = 1;
                        Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.Dispose<IEnumerator<ResponseItem>>(enum0);
                        enum0 = null;
                    }
                    else if (state != 3)
                    {
                        // First call: create the id set and open the responses before any item is
                        // read.
                        seenItems = new HashSet<b>();
                        @enum = responses.GetEnumerator();
                        StateCode = 1;
                    }
                    bool itemsOpen = state == 3;
                    // Resuming from state 3 skips the outer MoveNext once, so the remaining items
                    // of the current response are not lost.
                    while (itemsOpen || @enum.MoveNext())
                    {
                        if (!itemsOpen)
                        {
                            Response response = @enum.Current;
                            // The item array comes from innerElements at enumeration time; an
                            // exception from it surfaces from MoveNext.
                            enum0 = ((IEnumerable<ResponseItem>)innerElements.Invoke(response)).GetEnumerator();
                            StateCode = 2;
                        }
                        itemsOpen = false;
                        while (enum0.MoveNext())
                        {
                            ResponseItem item = enum0.Current;
                            // Only an id added for the first time is yielded; an item whose id is
                            // already in the set is passed over silently.
                            if (seenItems.Add(elementId.Invoke(item)))
                            {
                                StateCode = 3;
                                this.current = item;
                                return 1;
                            }
                        }
                        // The current response has no more items: release its enumerator before
                        // moving on.
                        StateCode = 1;
                        Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.Dispose<IEnumerator<ResponseItem>>(enum0);
                        enum0 = null;
                    }
                }
                if (state != 4)
                {
                    StateCode = 4;
                    // Releases the outer enumerator and the id set exactly once; later calls in
                    // state 4 only return 0.
                    Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.Dispose<IEnumerator<Response>>(@enum);
                    @enum = null;
                    seenItems = null;
                }
                this.current = default(ResponseItem);
                return 0;
            }
            /// <summary>
            /// Early-exit cleanup. StateCode is set before each Dispose, so a throwing Dispose is
            /// not repeated and the loop ends; the last exception caught is rethrown afterwards.
            /// </summary>
            public override void Close()
            {
                Exception exception = null;
                while (this.StateCode != 4)
                {
                    try
                    {
                        int state = this.StateCode;
                        if (state != 0)
                        {
                            if (state != 1)
                            {
                                // An item enumerator is open only in states 2 and 3, so it is
                                // disposed first.
                                StateCode = 1;
                                Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.Dispose<IEnumerator<ResponseItem>>(enum0);
                            }
                            StateCode = 4;
                            Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.Dispose<IEnumerator<Response>>(@enum);
                        }
                        StateCode = 4;
                        this.current = default(ResponseItem);
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                    }
                }
                if (exception != null)
                {
                    // Only the most recent cleanup exception reaches the caller.
                    throw exception;
                }
            }
            public override bool CheckClose
            {
                get
                {
                    int state = this.StateCode;
                    // Nothing is open before the first call or after the end, so Close has no work
                    // in those states.
                    if (state == 0 || state == 4)
                    {
                        return false;
                    }
                    return true;
                }
            }
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            public override ResponseItem LastGenerated
            {
                get
                {
                    return this.current;
                }
            }
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            public override IEnumerator<ResponseItem> GetFreshEnumerator()
            {
                ResponseItem current = default(ResponseItem);
                // A fresh enumerator shares only the functions and the response list; its id set
                // and enumerators start empty.
                return new Common.MappedUniqueItemSequence<Response, a, ResponseItem, b>(this.innerElements, this.elementId, this.responses, null, null, null, 0, current);
            }
        }
        /// <summary>
        /// Completes the async at once with the lazily evaluated unique-item sequence.
        /// </summary>
        [System.Serializable]
        internal sealed class MappedUniqueItemsSuccessResult<ResponseItem, b> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<System.Collections.Generic.IEnumerable<ResponseItem>>, Microsoft.FSharp.Control.AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public IEnumerable<ResponseItem> value;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal MappedUniqueItemsSuccessResult(IEnumerable<ResponseItem> value)
            {
                this.value = value;
            }
            public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<System.Collections.Generic.IEnumerable<ResponseItem>> ctxt)
            {
                return ctxt.OnSuccess(this.value);
            }
        }
        /// <summary>
        /// Wraps the collected responses in a MappedUniqueItemSequence without enumerating it.
        /// De-duplication, and any exception from innerElements or elementId, happens only when the
        /// caller enumerates the result.
        /// </summary>
        [System.Serializable]
        internal sealed class MappedUniqueItemsAsyncProvider<Response, a, ResponseItem, b> : Microsoft.FSharp.Core.FSharpFunc<IEnumerable<Response>, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<ResponseItem>>>
        {
            public FSharpFunc<Response, ResponseItem[]> innerElements;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<ResponseItem, b> elementId;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal MappedUniqueItemsAsyncProvider(FSharpFunc<Response, ResponseItem[]> innerElements, FSharpFunc<ResponseItem, b> elementId)
            {
                this.innerElements = innerElements;
                this.elementId = elementId;
            }
            public override FSharpAsync<IEnumerable<ResponseItem>> Invoke(IEnumerable<Response> responses)
            {
                IEnumerable<ResponseItem> value;
                ResponseItem current = default(ResponseItem);
                value = (new Common.MappedUniqueItemSequence<Response, a, ResponseItem, b>(innerElements, elementId, responses, null, null, null, 0, current));
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<IEnumerable<ResponseItem>>(new Common.MappedUniqueItemsSuccessResult<ResponseItem, b>(value));
            }
        }
        /// <summary>
        /// Feeds the response list produced by the fetch stage into MappedUniqueItemsAsyncProvider.
        /// </summary>
        [System.Serializable]
        internal sealed class MappedUniqueItemsBinding<Response, a, ResponseItem, b> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<System.Collections.Generic.IEnumerable<ResponseItem>>, Microsoft.FSharp.Control.AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<System.Collections.Generic.IEnumerable<Response>> computation;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<System.Collections.Generic.IEnumerable<Response>, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<ResponseItem>>> binder;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal MappedUniqueItemsBinding(FSharpAsync<System.Collections.Generic.IEnumerable<Response>> computation, FSharpFunc<System.Collections.Generic.IEnumerable<Response>, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<ResponseItem>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }
            public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<System.Collections.Generic.IEnumerable<ResponseItem>> ctxt)
            {
                return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<System.Collections.Generic.IEnumerable<ResponseItem>, System.Collections.Generic.IEnumerable<Response>>(ctxt, this.computation, this.binder);
            }
        }
        /// <summary>
        /// Body of the async that PaginateTableauResponse returns. It holds the functions until the
        /// async runs, then builds the fixed-100 fetch stage and binds it to the wrapping stage.
        /// </summary>
        [System.Serializable]
        internal sealed class MappedUniqueItemsPaginatedFetch<Response, a, ResponseItem, b> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<ResponseItem>>>
        {
            public FSharpFunc<string, Response> parser;
            public FSharpFunc<Response, ResponseItem[]> innerElements;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<int, FSharpFunc<int, FSharpAsync<string>>> asyncRequestString;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Response, a> paginationInfo;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<a, int> totalAvailable;
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<ResponseItem, b> elementId;
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal MappedUniqueItemsPaginatedFetch(FSharpFunc<string, Response> parser, FSharpFunc<Response, ResponseItem[]> innerElements, FSharpFunc<int, FSharpFunc<int, FSharpAsync<string>>> asyncRequestString, FSharpFunc<Response, a> paginationInfo, FSharpFunc<a, int> totalAvailable, FSharpFunc<ResponseItem, b> elementId)
            {
                this.parser = parser;
                this.innerElements = innerElements;
                this.asyncRequestString = asyncRequestString;
                this.paginationInfo = paginationInfo;
                this.totalAvailable = totalAvailable;
                this.elementId = elementId;
            }
            public override FSharpAsync<IEnumerable<ResponseItem>> Invoke(Unit unitVar)
            {
                FSharpAsync<IEnumerable<Response>> computation;
                // Built from the pagination and total getters; HundredPageAccumulator applies it
                // to every parsed response.
                FSharpFunc<Response, int> totalAvailableFromFirstResponse = new Common.PaginationTotalAvailable<Response, a>(this.paginationInfo, this.totalAvailable);
                // Delayed so the fetch loop's counter, flag and list are created only when this
                // stage runs.
                computation = (global::Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<IEnumerable<Response>>(new Common.HundredPagesPaginatedAsync<Response, a>(this.parser, this.asyncRequestString, totalAvailableFromFirstResponse)));
                FSharpFunc<IEnumerable<Response>, Microsoft.FSharp.Control.FSharpAsync<System.Collections.Generic.IEnumerable<ResponseItem>>> binder = new Common.MappedUniqueItemsAsyncProvider<Response, a, ResponseItem, b>(this.innerElements, this.elementId);
                // Fetch first, then wrap: the caller's sequence exists only after every page has
                // been fetched and parsed.
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<IEnumerable<ResponseItem>>(new Common.MappedUniqueItemsBinding<Response, a, ResponseItem, b>(computation, binder));
            }
        }
    }
}
