/*
 * Holds the shared function objects that make up Datasource's response pipeline: text extraction
 * lifted over options, the status check, XML parsing lifted over options, and the composed
 * response-to-DatasourceInfo step. Datasource's static properties read these fields, so each piece
 * is built once and reused.
 */
using System.Diagnostics;
using FSharp.Data;
using Microsoft.FSharp.Core;
using ObmeDor.Tableau.Server;

namespace Combinators
{
  internal static class DatasourceFunctionHolder
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly FSharpFunc<HttpResponse, FSharpOption<DatasourceInfo>> ProcessResponseFunction;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly FSharpFunc<HttpResponse, FSharpOption<string>> CheckResponseCodeFunction;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly FSharpFunc<FSharpOption<HttpResponse>, FSharpOption<string>> OptionalResponseTextFunction;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly FSharpFunc<FSharpOption<string>, FSharpOption<DatasourceInfo>> OptionalParseFunction;

    /// <summary>
    /// The static constructor runs before any field is first read, so every field is set before a
    /// pipeline call through Datasource's properties reaches it.
    /// </summary>
    static DatasourceFunctionHolder()
    {
      FSharpFunc<HttpResponse, string> textMapping = Datasource.ResponseTextMapper.Default;
      OptionalResponseTextFunction = new Datasource.OptionalResponseTextMapper(textMapping);
      CheckResponseCodeFunction = Datasource.ResponseCodeCheck.Default;
      FSharpFunc<string, DatasourceInfo> parseMapping = Datasource.ParseDatasourceXml.Default;
      OptionalParseFunction = new Datasource.OptionalDatasourceMapper(parseMapping);
      ProcessResponseFunction = Datasource.ResponseToDatasourceInfo.Default;
    }
  }
}
