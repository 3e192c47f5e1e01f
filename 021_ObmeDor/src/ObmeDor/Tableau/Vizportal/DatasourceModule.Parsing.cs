/*
 * Turns a portal JSON response into its first listed data source, as an F# async. The binder
 * parses the text once and wraps the document in a delayed closure. Reading result.datasources and
 * converting each element with DatasourceParser therefore runs only when the async is started.
 */
using FSharp.Data.Runtime;
using FSharp.Data.Runtime.BaseTypes;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace ObmeDor.Tableau.Vizportal
{
    public static partial class DatasourceModule
    {
        internal sealed partial class ParseDatasourcesBinder
        {
            public override FSharpAsync<FSharpOption<Datasource>> Invoke(string response)
            {
                IJsonDocument parsedDatasources = JsonDocument.Create(new System.IO.StringReader(response));
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new ParsedDatasourcesClosure(parsedDatasources));
            }
        }

        internal sealed partial class ParsedDatasourcesClosure
        {
            /// <summary>
            /// The first data source of result.datasources; None when the list is empty.
            /// </summary>
            public override FSharpAsync<FSharpOption<Datasource>> Invoke(Unit unitVar)
            {
                Datasource[] datasources = JsonRuntime.ConvertArray(
                    JsonRuntime.GetPropertyPacked(JsonRuntime.GetPropertyPacked(parsedDatasources, "result"), "datasources"),
                    ds => DatasourceParser.Instance.Invoke(ds));
                // Every element is converted before TryHead picks the first, so a conversion error
                // in any entry fails the call. An empty array yields None.
                return AsyncPrimitives.MakeAsync(new ReturnValueContinuation(ArrayModule.TryHead(datasources)));
            }
        }
    }
}
