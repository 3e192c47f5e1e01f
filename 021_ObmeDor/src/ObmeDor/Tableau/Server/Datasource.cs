/*
 * Fetches one Tableau Server datasource by site and datasource id and turns the reply into an
 * optional DatasourceInfo. datasource returns a delayed async. When it runs,
 * DatasourceRequestAsync sends an authenticated GET to the URL from datasourceUrl, and
 * AsyncBindDatasource hands the response to ResponseToAsyncDatasource. That binder runs
 * processResponse. CheckResponseCode reduces the response to optional body text, and
 * OptionalParseDatasource maps processXml over that text. The function objects are built once in
 * DatasourceFunctionHolder and read through the static properties here.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using Combinators;
using FSharp.Data;
using FSharp.Data.Runtime;
using FSharp.Data.Runtime.BaseTypes;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using FSharpFunc_2 = Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.HttpResponse, Microsoft.FSharp.Core.FSharpOption<ObmeDor.Tableau.Server.DatasourceInfo>>;
using FSharpFunc_3 = Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.HttpResponse, Microsoft.FSharp.Core.FSharpOption<string>>;
using FSharpFunc_4 = Microsoft.FSharp.Core.FSharpFunc<string, string>;
using FSharpFunc_5 = Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<string, string>>>;
using FSharpFunc_6 = Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<string, string>>;
using FSharpFunc_8 = Microsoft.FSharp.Core.FSharpFunc<string, ObmeDor.Tableau.Server.DatasourceInfo>;
using FSharpFunc_10 = Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.FSharpOption<string>, Microsoft.FSharp.Core.FSharpOption<ObmeDor.Tableau.Server.DatasourceInfo>>;
using Unit = Microsoft.FSharp.Core.Unit;

namespace ObmeDor.Tableau.Server;

[CompilationMapping(SourceConstructFlags.Module)]
public static class Datasource
{
  /// <summary>
  /// Builds the REST path for one datasource by filling the format's three %s slots in order. For
  /// example, server S with ids A and B gives S/api/…/sites/A/datasources/B. server is used as
  /// given, so a trailing slash yields a doubled one.
  /// </summary>
  [CompilationArgumentCounts(new int[]
  {
    1,
    1,
    1
  })]
  internal static string datasourceUrl(string server, Guid siteId, Guid datasourceId)
  {
    // PrintFormatToStringThen yields a curried three-string function, and UrlFormatClosure rewraps
    // it so each partial application returns the matching closure type.
    FSharpFunc_5 func = PrintfModule.PrintFormatToStringThen<FSharpFunc_5>(new PrintfFormat<FSharpFunc_5, Unit, string, string, Tuple<string, string, string>>("%s/api/2.3/sites/%s/datasources/%s"));
    UrlFormatClosure closure = new UrlFormatClosure(func);
    string arg0 = server;
    object boxedSiteId = siteId;
    string arg1;
    if (boxedSiteId == null)
    {
      arg1 = "";
    }
    else
    {
      // Guid implements IFormattable, so ids are written with the default format and invariant
      // culture, the hyphenated lowercase form.
      IFormattable formattable2 = boxedSiteId as IFormattable;
      if (formattable2 == null)
      {
        object target = boxedSiteId;
        arg1 = target.ToString();
      }
      else
        arg1 = formattable2.ToString(null, CultureInfo.InvariantCulture);
    }
    object boxedDatasourceId = datasourceId;
    string arg2;
    if (boxedDatasourceId == null)
    {
      arg2 = "";
    }
    else
    {
      IFormattable formattable3 = boxedDatasourceId as IFormattable;
      if (formattable3 == null)
      {
        object target = boxedDatasourceId;
        arg2 = target.ToString();
      }
      else
        arg2 = formattable3.ToString(null, CultureInfo.InvariantCulture);
    }
    // InvokeFast applies all three strings to the curried closure at once and returns the finished
    // URL.
    return FSharpFunc<string, string>.InvokeFast<string, string>(closure, arg0, arg1, arg2);
  }

  /// <summary>
  /// Reads the id, contentUrl and name attributes of the reply's datasource element into a
  /// DatasourceInfo. Malformed XML, a missing datasource child, a missing attribute or a non-Guid
  /// id are all rethrown as TableauUnexpectedResponseFromServerException, and the original
  /// exception is dropped.
  /// </summary>
  internal static DatasourceInfo processXml(string responseXml)
  {
    XmlElement xml;
    DatasourceInfo datasourceInfo;
    try
    {
      StringReader reader = new StringReader(responseXml);
      xml = XmlElement.Create(reader);
      // GetNonOptionalValue throws when the attribute is absent or fails conversion, and the catch
      // below turns that into the server exception.
      FSharpOption<string> optionalValue = XmlRuntime.TryGetAttribute(XmlRuntime.GetChild(xml, "{http://tableau.com/api}datasource"), "id");
      Guid id = TextRuntime.GetNonOptionalValue<Guid>("Attribute id", TextRuntime.ConvertGuid(optionalValue), optionalValue);
      optionalValue = XmlRuntime.TryGetAttribute(XmlRuntime.GetChild(xml, "{http://tableau.com/api}datasource"), "contentUrl");
      RepositoryId contentUrl = new RepositoryId(TextRuntime.GetNonOptionalValue<string>("Attribute contentUrl", TextRuntime.ConvertString(optionalValue), optionalValue));
      optionalValue = XmlRuntime.TryGetAttribute(XmlRuntime.GetChild(xml, "{http://tableau.com/api}datasource"), "name");
      string name = TextRuntime.GetNonOptionalValue<string>("Attribute name", TextRuntime.ConvertString(optionalValue), optionalValue);
      datasourceInfo = new DatasourceInfo(id, contentUrl, name);
    }
    catch (Exception)
    {
      throw new TableauUnexpectedResponseFromServerException();
    }
    return datasourceInfo;
  }

  /// <summary>
  /// These properties return the shared instances from DatasourceFunctionHolder, so the pipeline
  /// pieces call each other through them instead of building new objects.
  /// </summary>
  [CompilationMapping(SourceConstructFlags.Value)]
  internal static FSharpFunc_2 processResponse => DatasourceFunctionHolder.ProcessResponseFunction;

  [CompilationMapping(SourceConstructFlags.Value)]
  internal static FSharpFunc_3 CheckResponseCode => DatasourceFunctionHolder.CheckResponseCodeFunction;

  [CompilationMapping(SourceConstructFlags.Value)]
  internal static FSharpFunc<FSharpOption<HttpResponse>, FSharpOption<string>> OptionalResponseText => DatasourceFunctionHolder.OptionalResponseTextFunction;

  [CompilationMapping(SourceConstructFlags.Value)]
  internal static FSharpFunc_10 OptionalParseDatasource => DatasourceFunctionHolder.OptionalParseFunction;

  /// <summary>
  /// No request is sent until the returned async runs, and each run sends a fresh one. The result
  /// is None when Common.checkResponseCode yields None, and Some after a successful parse. A parse
  /// failure surfaces as an exception, not None.
  /// </summary>
  [CompilationArgumentCounts(new int[] {1, 1, 1, 1})]
  public static FSharpAsync<FSharpOption<DatasourceInfo>> datasource(
    string url,
    Guid siteId,
    string token,
    Guid datasourceId)
  {
    return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<FSharpOption<DatasourceInfo>>(new DatasourceRequestAsync(url, siteId, token, datasourceId));
  }

  /// <summary>
  /// Innermost curried layer, which applies the last string and returns the URL.
  /// </summary>
  [Serializable]
  internal sealed class StringFunctionClosure : FSharpFunc_4
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpFunc_4 innerFunction;

    [DebuggerNonUserCode]
    internal StringFunctionClosure(FSharpFunc_4 innerFunction)
    {
      this.innerFunction = innerFunction;
    }

    public override string Invoke(string argument)
    {
      return innerFunction.Invoke(argument);
    }
  }

  /// <summary>
  /// Middle layer, which applies the second string and wraps the remaining function in
  /// StringFunctionClosure.
  /// </summary>
  [Serializable]
  internal sealed class TwoArgStringClosure : FSharpFunc_6
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpFunc_6 innerFunction;

    [DebuggerNonUserCode]
    internal TwoArgStringClosure(FSharpFunc_6 innerFunction)
    {
      this.innerFunction = innerFunction;
    }

    public override FSharpFunc_4 Invoke(string argument)
    {
      FSharpFunc_4 next = innerFunction.Invoke(argument);
      return new StringFunctionClosure(next);
    }
  }

  /// <summary>
  /// Outer layer used by datasourceUrl, which applies the first string and wraps the rest in
  /// TwoArgStringClosure.
  /// </summary>
  [Serializable]
  internal sealed class UrlFormatClosure : FSharpFunc_5
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpFunc_5 innerFunction;

    [DebuggerNonUserCode]
    internal UrlFormatClosure(FSharpFunc_5 innerFunction)
    {
      this.innerFunction = innerFunction;
    }

    public override FSharpFunc_6 Invoke(string argument)
    {
      FSharpFunc_6 next = innerFunction.Invoke(argument);
      return new TwoArgStringClosure(next);
    }
  }

  /// <summary>
  /// Adapts Common.getTextFromResponse to a function object that OptionalResponseText can map over
  /// an optional response.
  /// </summary>
  [Serializable]
  internal sealed class ResponseTextMapper : FSharpFunc<HttpResponse, string>
  {
    [DebuggerNonUserCode]
    internal ResponseTextMapper()
    {
    }

    public override string Invoke(HttpResponse response)
    {
      return Common.getTextFromResponse(response);
    }

    internal static readonly ResponseTextMapper Default = new ResponseTextMapper();
  }

  /// <summary>
  /// None stays None without calling the mapping, and Some response becomes Some text.
  /// </summary>
  [Serializable]
  internal sealed class OptionalResponseTextMapper : FSharpFunc<FSharpOption<HttpResponse>, FSharpOption<string>>
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpFunc<HttpResponse, string> mapping;

    [DebuggerNonUserCode]
    internal OptionalResponseTextMapper(FSharpFunc<HttpResponse, string> mapping)
    {
      this.mapping = mapping;
    }

    public override FSharpOption<string> Invoke(FSharpOption<HttpResponse> option)
    {
      return OptionModule.Map<HttpResponse, string>(mapping, option);
    }
  }

  /// <summary>
  /// Common.checkResponseCode yields an optional response, and text is read only when it returns
  /// Some.
  /// </summary>
  [Serializable]
  internal sealed class ResponseCodeCheck : FSharpFunc_3
  {
    [DebuggerNonUserCode]
    internal ResponseCodeCheck()
    {
    }

    public override FSharpOption<string> Invoke(HttpResponse response)
    {
      return OptionalResponseText.Invoke(Common.checkResponseCode(response));
    }

    internal static readonly ResponseCodeCheck Default = new ResponseCodeCheck();
  }

  [Serializable]
  internal sealed class ParseDatasourceXml : FSharpFunc_8
  {
    [DebuggerNonUserCode]
    internal ParseDatasourceXml()
    {
    }

    public override DatasourceInfo Invoke(string responseXml)
    {
      return processXml(responseXml);
    }

    internal static readonly ParseDatasourceXml Default = new ParseDatasourceXml();
  }

  /// <summary>
  /// None skips parsing and yields None. Some text is parsed and wrapped, or the processXml
  /// exception propagates.
  /// </summary>
  [Serializable]
  internal sealed class OptionalDatasourceMapper : FSharpFunc_10
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpFunc_8 mapping;

    [DebuggerNonUserCode]
    internal OptionalDatasourceMapper(FSharpFunc_8 mapping)
    {
      this.mapping = mapping;
    }

    public override FSharpOption<DatasourceInfo> Invoke(FSharpOption<string> option)
    {
      return OptionModule.Map<string, DatasourceInfo>(mapping, option);
    }
  }

  /// <summary>
  /// The status check must run first because parsing consumes the text option it produces.
  /// </summary>
  [Serializable]
  internal sealed class ResponseToDatasourceInfo : FSharpFunc_2
  {
    [DebuggerNonUserCode]
    internal ResponseToDatasourceInfo()
    {
    }

    public override FSharpOption<DatasourceInfo> Invoke(HttpResponse response)
    {
      return OptionalParseDatasource.Invoke(CheckResponseCode.Invoke(response));
    }

    internal static readonly ResponseToDatasourceInfo Default = new ResponseToDatasourceInfo();
  }

  /// <summary>
  /// Completes the async at once through the success continuation, with a value computed before the
  /// async was built.
  /// </summary>
  [Serializable]
  internal sealed class AsyncSuccessReturn : FSharpFunc<AsyncActivation<FSharpOption<DatasourceInfo>>, AsyncReturn>
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpOption<DatasourceInfo> value;

    [DebuggerNonUserCode]
    internal AsyncSuccessReturn(FSharpOption<DatasourceInfo> value)
    {
      this.value = value;
    }

    public override AsyncReturn Invoke(AsyncActivation<FSharpOption<DatasourceInfo>> context)
    {
      return context.OnSuccess(value);
    }
  }

  /// <summary>
  /// Parses the response synchronously inside Invoke, then wraps the finished option in an async
  /// that just returns it.
  /// </summary>
  [Serializable]
  internal sealed class ResponseToAsyncDatasource : FSharpFunc<HttpResponse, FSharpAsync<FSharpOption<DatasourceInfo>>>
  {
    [DebuggerNonUserCode]
    internal ResponseToAsyncDatasource()
    {
    }

    public override FSharpAsync<FSharpOption<DatasourceInfo>> Invoke(HttpResponse response)
    {
      FSharpOption<DatasourceInfo> result = processResponse.Invoke(response);
      return AsyncPrimitives.MakeAsync<FSharpOption<DatasourceInfo>>(new AsyncSuccessReturn(result));
    }

    internal static readonly ResponseToAsyncDatasource Default = new ResponseToAsyncDatasource();
  }

  /// <summary>
  /// Waits for the HTTP computation and passes its response to binder, whose async supplies this
  /// step's result.
  /// </summary>
  [Serializable]
  internal sealed class AsyncBindDatasource : FSharpFunc<AsyncActivation<FSharpOption<DatasourceInfo>>, AsyncReturn>
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpAsync<HttpResponse> computation;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FSharpFunc<HttpResponse, FSharpAsync<FSharpOption<DatasourceInfo>>> binder;

    [DebuggerNonUserCode]
    internal AsyncBindDatasource(FSharpAsync<HttpResponse> computation, FSharpFunc<HttpResponse, FSharpAsync<FSharpOption<DatasourceInfo>>> binder)
    {
      this.computation = computation;
      this.binder = binder;
    }

    public override AsyncReturn Invoke(AsyncActivation<FSharpOption<DatasourceInfo>> context)
    {
      return AsyncPrimitives.Bind<FSharpOption<DatasourceInfo>, HttpResponse>(context, computation, binder);
    }
  }

  /// <summary>
  /// Body of the delayed computation, which keeps the four arguments so each run rebuilds the
  /// request from them.
  /// </summary>
  [Serializable]
  internal sealed class DatasourceRequestAsync : FSharpFunc<Unit, FSharpAsync<FSharpOption<DatasourceInfo>>>
  {
    public string url;
    public Guid siteId;
    public string token;
    public Guid datasourceId;

    [DebuggerNonUserCode]
    internal DatasourceRequestAsync(string url, Guid siteId, string token, Guid datasourceId)
    {
      this.url = url;
      this.siteId = siteId;
      this.token = token;
      this.datasourceId = datasourceId;
    }

    public override FSharpAsync<FSharpOption<DatasourceInfo>> Invoke(Unit unitVar)
    {
      // The token travels in the x-tableau-auth header, the only header sent.
      FSharpList<Tuple<string, string>> headers = FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("x-tableau-auth", token), FSharpList<Tuple<string, string>>.Empty);
      // Nulls leave those optional arguments unset. The true in the eighth slot is
      // silentHttpErrors, so error status codes come back as a response for the status check
      // instead of raising.
      FSharpAsync<HttpResponse> request = Http.AsyncRequest(
        datasourceUrl(url, siteId, datasourceId),
        null,
        FSharpOption<System.Collections.Generic.IEnumerable<Tuple<string, string>>>.Some(headers),
        FSharpOption<string>.Some("GET"),
        null,
        null,
        null,
        FSharpOption<bool>.Some(true),
        null,
        null,
        null,
        null);
      FSharpFunc<HttpResponse, FSharpAsync<FSharpOption<DatasourceInfo>>> binder = ResponseToAsyncDatasource.Default;
      // Sequences the request with the binder, and nothing is sent until this async starts.
      return AsyncPrimitives.MakeAsync<FSharpOption<DatasourceInfo>>(new AsyncBindDatasource(request, binder));
    }
  }
}
