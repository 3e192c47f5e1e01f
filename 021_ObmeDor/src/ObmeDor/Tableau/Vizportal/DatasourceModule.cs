/*
 * Sends HTTP POST requests with JSON bodies to the server's vizportal web API. datasourceByRepo
 * returns a deferred async: when it is started, GetDatasourcesComputation builds the
 * getDatasources URL from connectionInfo.Server, a header list and a body that filters on
 * repositoryUrl. It then binds the response text to ParseDatasourcesBinder through
 * StringBindContinuation, and DatasourceParser turns a JSON document into a Datasource.
 * refreshDatasource posts runExtractRefreshesOnDatasources with one id and a refresh type string,
 * and discards the response text. Both requests hand the same CookieContainer to the HTTP call and
 * to the header sequences, which pass it to Common.tryGetXsrfToken.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using FSharp.Data;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;
using Newtonsoft.Json;

namespace ObmeDor.Tableau.Vizportal
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static partial class DatasourceModule
    {
        /// <summary>
        /// Delay means no request is sent until the returned async is started. Each run calls
        /// GetDatasourcesComputation.Invoke again, so every run sends a new request and builds the
        /// headers again.
        /// </summary>
        [CompilationArgumentCounts(new[] { 1, 1,1 })]
        public static FSharpAsync<FSharpOption<Datasource>> datasourceByRepo(CookieContainer cookieContainer, IConnectionInfo connectionInfo, RepositoryId repositoryUrl)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<FSharpOption<Datasource>>(new GetDatasourcesComputation(cookieContainer, connectionInfo, repositoryUrl));
        }

        /// <summary>
        /// Maps the two RefreshType cases to the type names that the refresh body carries. Any
        /// other value, such as an out-of-range cast integer, throws ArgumentException.
        /// </summary>
        internal static string convertRefreshType(RefreshType refreshType)
        {
            if (refreshType == RefreshType.Incremental)
            {
                return "IncrementExtract";
            }
            if (refreshType == RefreshType.Full)
            {
                return "RefreshExtract";
            }
            throw new ArgumentException("Unexpected RefreshType", "refreshType");
        }

        [CompilationArgumentCounts(new[] { 1, 1, 1, 1 })]
        public static FSharpAsync<Unit> refreshDatasource(CookieContainer cookieContainer, IConnectionInfo connectionInfo, int datasourceId, RefreshType refreshType)
        {
            // %d places the id inside a JSON string literal and %s inserts the type name
            // unescaped. For example, id 42 with Full gives "ids":["42"],"type":"RefreshExtract".
            // Only the two fixed names returned by convertRefreshType reach %s.
            PrintfFormat<FSharpFunc<int, FSharpFunc<string, string>>, Unit, string, string, Tuple<int, string>> printfFormat = new PrintfFormat<FSharpFunc<int, FSharpFunc<string, string>>, Unit, string, string, Tuple<int, string>>("{\"method\":\"runExtractRefreshesOnDatasources\",\"params\":{\"ids\":[\"%d\"],\"type\":\"%s\"}}");
            // If Server is S, the URL is S/vizportal/api/web/v1/runExtractRefreshesOnDatasources.
            // A Server value that ends in a slash would produce a double slash.
            string url = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, string>>(new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>("%s/vizportal/api/web/v1/runExtractRefreshesOnDatasources")).Invoke(connectionInfo.Server);
            // ToList enumerates the header sequence immediately, so the XSRF lookup runs when
            // refreshDatasource is called, not when the returned async is started.
            FSharpOption<IEnumerable<Tuple<string, string>>> headers = FSharpOption<IEnumerable<Tuple<string, string>>>.Some(SeqModule.ToList(new RefreshRequestHeaders(cookieContainer, connectionInfo, 0, null)));
            FSharpOption<string> item = FSharpOption<string>.Some("POST");
            FSharpFunc<int, FSharpFunc<string, string>> bodyFormat = PrintfModule.PrintFormatToStringThen<FSharpFunc<int, FSharpFunc<string, string>>>(printfFormat);
            // InvokeFast applies the id and then the type name through RefreshBodyFunction. Ignore
            // drops the response text. The silentHttpErrors argument is left unset here, while the
            // getDatasources request sets it to true.
            return FSharpAsync.Ignore<string>(FSharp.Data.Http.AsyncRequestString(url, null, headers, item, FSharpOption<HttpRequestBody>.Some(HttpRequestBody.NewTextRequest(FSharpFunc<int, string>.InvokeFast(new RefreshBodyFunction(bodyFormat), datasourceId, convertRefreshType(refreshType)))), null, FSharpOption<CookieContainer>.Some(cookieContainer), null, null, null, null, null));
        }

        /// <summary>
        /// Yields the headers in a fixed order: Accept, then Content-Type, then every pair returned
        /// by Common.tryGetXsrfToken. StateIndex records the position, starting at 0.
        /// </summary>
        [Serializable, CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class JsonRequestHeaders : GeneratedSequenceBase<Tuple<string, string>>
        {
            public CookieContainer cookieContainer;
            public IConnectionInfo connectionInfo;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int StateIndex;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Tuple<string, string> current;
            public JsonRequestHeaders(CookieContainer cookieContainer, IConnectionInfo connectionInfo, int pc, Tuple<string, string> current)
            {
                this.cookieContainer = cookieContainer;
                this.connectionInfo = connectionInfo;
                this.StateIndex = pc;
                this.current = current;
            }
            public override int GenerateNext(ref IEnumerable<Tuple<string, string>> next)
            {
                // State trace: 0 yields Accept and moves to 1; 1 yields Content-Type and moves to
                // 2; 2 hands over the XSRF sequence and moves to 3; 3 finishes and moves to 4; 4
                // stays finished.
                switch (StateIndex)
                {
                    case 1:
                        StateIndex = 2;
                        current = new Tuple<string, string>("Content-Type", "application/json");
                        return 1;
                    case 2:
                        StateIndex = 3;
                        // Returning 2 tells GeneratedSequenceBase to enumerate next fully before
                        // calling GenerateNext again. If that sequence is empty, only the two JSON
                        // headers are produced.
                        next = Common.tryGetXsrfToken(cookieContainer, connectionInfo);
                        return 2;
                    case 3:
                        StateIndex = 4;
                        current = null;
                        return 0;
                    case 4:
                        current = null;
                        return 0;
                    default:
                        StateIndex = 1;
                        current = new Tuple<string, string>("Accept", "application/json");
                        return 1;
                }
            }

            /// <summary>
            /// Close moves the sequence to the final state 4, so any later call ends at once.
            /// </summary>
            public override void Close()
            {
                StateIndex = 4;
            }

            public override bool CheckClose
            {
                get { return false; }
            }
            [DebuggerNonUserCode]
            public override Tuple<string, string> LastGenerated
            {
                get { return current; }
            }
            [DebuggerNonUserCode]
            public override IEnumerator<Tuple<string, string>> GetFreshEnumerator()
            {
                return new JsonRequestHeaders(cookieContainer, connectionInfo, 0, null);
            }
        }

        internal static class JsonDocumentIdentity
        {
            internal static FSharp.Data.Runtime.BaseTypes.IJsonDocument Invoke(FSharp.Data.Runtime.BaseTypes.IJsonDocument t)
            {
                return t;
            }
        }

        /// <summary>
        /// Builds a Datasource from a single JSON object.
        /// </summary>
        [Serializable]
        internal sealed class DatasourceParser : FSharpFunc<FSharp.Data.Runtime.BaseTypes.IJsonDocument, Datasource>
        {
            [DebuggerNonUserCode]
            internal DatasourceParser()
            {
            }

            public override Datasource Invoke(FSharp.Data.Runtime.BaseTypes.IJsonDocument ds)
            {
                // The hasIncrementalExtract property is optional, and false is used when it yields
                // no boolean.
                bool defaultValue7 = OptionModule.DefaultValue(false, FSharp.Data.Runtime.JsonRuntime.ConvertBoolean(FSharp.Data.Runtime.JsonRuntime.TryGetPropertyUnpacked(ds, "hasIncrementalExtract")));
                // The id, name and repositoryUrl properties are required. GetNonOptionalValue
                // fails with an exception that names the property path when a value is missing or
                // cannot be converted.
                FSharp.Data.Runtime.JsonValueOptionAndPath v1 = FSharp.Data.Runtime.JsonRuntime.TryGetPropertyUnpackedWithPath(ds, "id");
                int nonOptionalValue = FSharp.Data.Runtime.JsonRuntime.GetNonOptionalValue<int>(v1.Path, FSharp.Data.Runtime.JsonRuntime.ConvertInteger("", v1.JsonOpt), v1.JsonOpt);
                v1 = FSharp.Data.Runtime.JsonRuntime.TryGetPropertyUnpackedWithPath(ds, "name");
                string nonOptionalValue2 = FSharp.Data.Runtime.JsonRuntime.GetNonOptionalValue<string>(v1.Path, FSharp.Data.Runtime.JsonRuntime.ConvertString("", v1.JsonOpt), v1.JsonOpt);
                v1 = FSharp.Data.Runtime.JsonRuntime.TryGetPropertyUnpackedWithPath(ds, "repositoryUrl");
                // The constructor arguments are, in order, id, name, repositoryUrl and
                // hasIncrementalExtract.
                return new Datasource(nonOptionalValue, nonOptionalValue2, FSharp.Data.Runtime.JsonRuntime.GetNonOptionalValue<string>(v1.Path, FSharp.Data.Runtime.JsonRuntime.ConvertString("", v1.JsonOpt), v1.JsonOpt), defaultValue7);
            }

            /// <summary>
            /// The parser keeps no state, so a single shared instance serves every call.
            /// </summary>
            internal static readonly DatasourceParser Instance = new DatasourceParser();
        }

        internal static class JsonDocumentPassthrough
        {
            internal static FSharp.Data.Runtime.BaseTypes.IJsonDocument Invoke(FSharp.Data.Runtime.BaseTypes.IJsonDocument t)
            {
                return t;
            }
        }

        /// <summary>
        /// Completes an async by passing the stored option to the activation's success
        /// continuation.
        /// </summary>
        [Serializable]
        internal sealed class ReturnValueContinuation : FSharpFunc<AsyncActivation<FSharpOption<Datasource>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<Datasource> value;
            [DebuggerNonUserCode]
            internal ReturnValueContinuation(FSharpOption<Datasource> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<Datasource>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        [Serializable]
        internal sealed partial class ParsedDatasourcesClosure : FSharpFunc<Unit, FSharpAsync<FSharpOption<Datasource>>>
        {
            /// <summary>
            /// The parsed response document, held for the code that later reads Datasource values
            /// from it.
            /// </summary>
            public FSharp.Data.Runtime.BaseTypes.IJsonDocument parsedDatasources;
            [DebuggerNonUserCode]
            internal ParsedDatasourcesClosure(FSharp.Data.Runtime.BaseTypes.IJsonDocument parsedDatasources)
            {
                this.parsedDatasources = parsedDatasources;
            }
        }

        /// <summary>
        /// Ignores its Unit argument and returns the stored async unchanged, so an async that is
        /// already built can act as the second half of a bind.
        /// </summary>
        [Serializable]
        internal sealed class ComputationThunk : FSharpFunc<Unit, FSharpAsync<FSharpOption<Datasource>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<FSharpOption<Datasource>> computation2;
            [DebuggerNonUserCode]
            internal ComputationThunk(FSharpAsync<FSharpOption<Datasource>> computation2)
            {
                this.computation2 = computation2;
            }

            public override FSharpAsync<FSharpOption<Datasource>> Invoke(Unit unitVar0)
            {
                return computation2;
            }
        }

        /// <summary>
        /// Runs computation1, then passes its Unit result to part2. The async returned by part2
        /// supplies the final result.
        /// </summary>
        [Serializable]
        internal sealed class BindContinuation : FSharpFunc<AsyncActivation<FSharpOption<Datasource>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<FSharpOption<Datasource>>> part2;
            [DebuggerNonUserCode]
            internal BindContinuation(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<FSharpOption<Datasource>>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<Datasource>> ctxt)
            {
                return AsyncPrimitives.Bind<FSharpOption<Datasource>, Unit>(ctxt, computation1, part2);
            }
        }

        [Serializable]
        internal sealed partial class ParseDatasourcesBinder : FSharpFunc<string, FSharpAsync<FSharpOption<Datasource>>>
        {
            [DebuggerNonUserCode]
            internal ParseDatasourcesBinder()
            {
            }

            /// <summary>
            /// The shared binder instance, used as the continuation of the getDatasources request.
            /// </summary>
            internal static readonly ParseDatasourcesBinder Instance = new ParseDatasourcesBinder();
        }

        /// <summary>
        /// Runs computation, which is the HTTP request, and feeds the response text to binder. The
        /// async that binder returns supplies the option of Datasource.
        /// </summary>
        [Serializable]
        internal sealed class StringBindContinuation : FSharpFunc<AsyncActivation<FSharpOption<Datasource>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<string> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpAsync<FSharpOption<Datasource>>> binder;
            [DebuggerNonUserCode]
            internal StringBindContinuation(FSharpAsync<string> computation, FSharpFunc<string, FSharpAsync<FSharpOption<Datasource>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<Datasource>> ctxt)
            {
                return AsyncPrimitives.Bind<FSharpOption<Datasource>, string>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Holds the three arguments of datasourceByRepo so that the request is built only when the
        /// async is started.
        /// </summary>
        [Serializable]
        internal sealed class GetDatasourcesComputation : FSharpFunc<Unit, FSharpAsync<FSharpOption<Datasource>>>
        {
            public CookieContainer cookieContainer;
            public IConnectionInfo connectionInfo;
            public RepositoryId repositoryUrl;
            [DebuggerNonUserCode]
            internal GetDatasourcesComputation(CookieContainer cookieContainer, IConnectionInfo connectionInfo, RepositoryId repositoryUrl)
            {
                this.cookieContainer = cookieContainer;
                this.connectionInfo = connectionInfo;
                this.repositoryUrl = repositoryUrl;
            }

            public override FSharpAsync<FSharpOption<Datasource>> Invoke(Unit unitVar)
            {
                PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string> printfFormat = new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>("%s/vizportal/api/web/v1/getDatasources");
                FSharpFunc<string, string> argumentTemp = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, string>>(printfFormat);
                string url = argumentTemp.Invoke(connectionInfo.Server);
                FSharpOption<FSharpList<Tuple<string, string>>> none = null;
                // The header list is built when the async runs, so the XSRF header reflects the
                // cookie state at that moment.
                FSharpOption<IEnumerable<Tuple<string, string>>> some = FSharpOption<IEnumerable<Tuple<string, string>>>.Some(SeqModule.ToList(new JsonRequestHeaders(cookieContainer, connectionInfo, 0, null)));
                FSharpOption<string> some2 = FSharpOption<string>.Some("POST");
                // The filter has a single eq clause on repositoryUrl, and the page starts at 0
                // with maxItems 10, so at most ten matches come back. %s is inserted unescaped, so
                // its argument must already be valid JSON.
                PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string> printfFormat2 = new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>("{\"method\":\"getDatasources\",\"params\":{\"filter\":{\"operator\":\"and\",\"clauses\":[{\"operator\":\"eq\",\"field\":\"repositoryUrl\",\"value\":%s}]},\"order\":[],\"page\":{\"startIndex\":0,\"maxItems\":10}}}");
                FSharpFunc<string, string> argumentTemp2 = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, string>>(printfFormat2);
                // SerializeObject yields a quoted and escaped JSON string. For example, a"b
                // becomes "a\"b", which keeps the body well-formed.
                string s = JsonConvert.SerializeObject(repositoryUrl.Id);
                // silentHttpErrors is set to true, so a non-success status returns its body as
                // text to the binder instead of raising an error.
                FSharpAsync<string> request = FSharp.Data.Http.AsyncRequestString(url, none, some, some2, FSharpOption<HttpRequestBody>.Some(HttpRequestBody.NewTextRequest(argumentTemp2.Invoke(s))), null, FSharpOption<CookieContainer>.Some(cookieContainer), FSharpOption<bool>.Some(true), null, null, null, null);
                FSharpFunc<string, FSharpAsync<FSharpOption<Datasource>>> binder = DatasourceModule.ParseDatasourcesBinder.Instance;
                // MakeAsync wraps the continuation, and the request starts only when the resulting
                // async runs.
                return AsyncPrimitives.MakeAsync<FSharpOption<Datasource>>(new StringBindContinuation(request, binder));
            }

        }
        /// <summary>
        /// Yields the same header order for the refresh request: Accept, then Content-Type, then
        /// the pairs from tryGetXsrfToken.
        /// </summary>
        [Serializable]
        internal sealed class RefreshRequestHeaders : GeneratedSequenceBase<Tuple<string, string>>
        {
            public CookieContainer cookieContainer;
            public IConnectionInfo connectionInfo;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int StateIndex;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Tuple<string, string> current;
            public RefreshRequestHeaders(CookieContainer cookieContainer, IConnectionInfo connectionInfo, int pc, Tuple<string, string> current)
            {
                this.cookieContainer = cookieContainer;
                this.connectionInfo = connectionInfo;
                this.StateIndex = pc;
                this.current = current;
            }
            public override int GenerateNext(ref IEnumerable<Tuple<string, string>> next)
            {
                switch (StateIndex)
                {
                    case 1:
                        StateIndex = 2;
                        current = new Tuple<string, string>("Content-Type", "application/json");
                        return 1;
                    case 2:
                        StateIndex = 3;
                        // An empty result from tryGetXsrfToken leaves only the two JSON headers.
                        next = Common.tryGetXsrfToken(cookieContainer, connectionInfo);
                        return 2;
                    case 3:
                        StateIndex = 4;
                        current = null;
                        return 0;
                    case 4:
                        current = null;
                        return 0;
                    default:
                        StateIndex = 1;
                        current = new Tuple<string, string>("Accept", "application/json");
                        return 1;
                }
            }

            public override void Close()
            {
                StateIndex = 4;
            }

            public override bool CheckClose
            {
                get { return false; }
            }
            [DebuggerNonUserCode]
            public override Tuple<string, string> LastGenerated
            {
                get { return current; }
            }
            [DebuggerNonUserCode]
            public override IEnumerator<Tuple<string, string>> GetFreshEnumerator()
            {
                // Each new enumeration restarts at state 0 and repeats the XSRF lookup.
                return new RefreshRequestHeaders(cookieContainer, connectionInfo, 0, null);
            }
        }

        /// <summary>
        /// Forwards its string argument to Inner, which is the formatter after the id has been
        /// applied.
        /// </summary>
        [Serializable]
        internal sealed class ComposedStringFunction : FSharpFunc<string, string>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<string, string> Inner;
            [DebuggerNonUserCode]
            internal ComposedStringFunction(FSharpFunc<string, string> inner)
            {
                this.Inner = inner;
            }

            public override string Invoke(string text)
            {
                return Inner.Invoke(text);
            }
        }

        [Serializable]
        internal sealed class RefreshBodyFunction : FSharpFunc<int, FSharpFunc<string, string>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<int, FSharpFunc<string, string>> InnerFunction;
            [DebuggerNonUserCode]
            internal RefreshBodyFunction(FSharpFunc<int, FSharpFunc<string, string>> innerFunction)
            {
                this.InnerFunction = innerFunction;
            }

            /// <summary>
            /// Applies the id and returns a function that still needs the type name. For example,
            /// 42 and then "IncrementExtract" produce the full refresh body.
            /// </summary>
            public override FSharpFunc<string, string> Invoke(int number)
            {
                FSharpFunc<string, string> v1 = InnerFunction.Invoke(number);
                return new ComposedStringFunction(v1);
            }
        }
    }

}
