using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Web;

namespace GarmeFen.Portal.Helpers;

/// <summary>
/// Members of .NET Framework 4.8's System.Web that Mono 6.8's System.Web lacks. Mono's JIT refuses a whole method
/// that calls a missing member, so each call to one stands in its own method and runs only where the runtime has
/// the member; under Mono the same work is done another way.
/// </summary>
internal static class MonoSystemWeb
{
    private const string SendingHeadersKey = "GarmeFen.Portal.OnSendingHeaders";

    private static readonly bool HasExecuteRequestStep = typeof(HttpApplication).GetMethod("OnExecuteRequestStep") != null;
    private static readonly bool HasSendingHeaders = typeof(HttpResponse).GetMethod("AddOnSendingHeaders") != null;
    private static readonly bool HasSameSite = typeof(HttpCookie).GetProperty("SameSite") != null;
    private static readonly PropertyInfo MonoHeadersSent = typeof(HttpResponse).GetProperty("HeadersSent", BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>
    /// Runs every pipeline step of the application's requests inside <paramref name="wrapper"/>. Mono has no
    /// OnExecuteRequestStep: there <paramref name="bind"/> (what the wrapper does around a step, as a disposable)
    /// is entered when each pipeline event begins and left when the next begins and when the request ends.
    /// </summary>
    public static void ExecuteRequestStep(HttpApplication application, Action<HttpContextBase, Action> wrapper, Func<HttpContextBase, IDisposable> bind)
    {
        if (HasExecuteRequestStep)
        {
            OnExecuteRequestStep(application, wrapper);
            return;
        }

        IDisposable bound = null;
        EventHandler rebind = (_, _) =>
        {
            bound?.Dispose();
            bound = null;
            bound = bind(new HttpContextWrapper(application.Context));
        };
        application.BeginRequest += rebind;
        application.AuthenticateRequest += rebind;
        application.PostAuthenticateRequest += rebind;
        application.AuthorizeRequest += rebind;
        application.PostAuthorizeRequest += rebind;
        application.ResolveRequestCache += rebind;
        application.PostResolveRequestCache += rebind;
        application.MapRequestHandler += rebind;
        application.PostMapRequestHandler += rebind;
        application.AcquireRequestState += rebind;
        application.PostAcquireRequestState += rebind;
        application.PreRequestHandlerExecute += rebind;
        application.PostRequestHandlerExecute += rebind;
        application.ReleaseRequestState += rebind;
        application.PostReleaseRequestState += rebind;
        application.UpdateRequestCache += rebind;
        application.PostUpdateRequestCache += rebind;
        application.EndRequest += (_, _) =>
        {
            bound?.Dispose();
            bound = null;
        };
        // AddOnSendingHeaders' callbacks (below) run here under Mono.
        application.PreSendRequestHeaders += (_, _) =>
        {
            if (application.Context?.Items[SendingHeadersKey] is List<Action<HttpContext>> callbacks)
                foreach (var callback in callbacks)
                    callback(application.Context);
        };
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void OnExecuteRequestStep(HttpApplication application, Action<HttpContextBase, Action> wrapper)
        => application.OnExecuteRequestStep(wrapper);

    /// <summary>HttpResponse.AddOnSendingHeaders; under Mono the callback runs at PreSendRequestHeaders.</summary>
    public static void AddOnSendingHeaders(HttpResponse response, Action<HttpContext> callback)
    {
        if (HasSendingHeaders)
        {
            AddOnSendingHeadersOfRuntime(response, callback);
            return;
        }
        var items = HttpContext.Current.Items;
        if (!(items[SendingHeadersKey] is List<Action<HttpContext>> callbacks))
            items[SendingHeadersKey] = callbacks = new List<Action<HttpContext>>();
        callbacks.Add(callback);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void AddOnSendingHeadersOfRuntime(HttpResponse response, Action<HttpContext> callback) => response.AddOnSendingHeaders(callback);

    /// <summary>HttpCookie.SameSite = None; Mono's cookies have no SameSite, so there the cookie goes without it.</summary>
    public static void SetSameSiteNone(HttpCookie cookie)
    {
        if (HasSameSite)
            SetSameSiteNoneOfRuntime(cookie);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SetSameSiteNoneOfRuntime(HttpCookie cookie) => cookie.SameSite = SameSiteMode.None;

    /// <summary>HttpResponse.HeadersWritten; under Mono its internal HeadersSent.</summary>
    public static bool HeadersWritten(HttpResponse response)
        => MonoHeadersSent != null ? (bool)MonoHeadersSent.GetValue(response) : HeadersWrittenOfRuntime(response);

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool HeadersWrittenOfRuntime(HttpResponse response) => response.HeadersWritten;

    /// <summary>
    /// HttpResponseBase.HeadersWritten; Mono's HttpResponseWrapper doesn't override it (the base throws), so there the
    /// request's own response answers (the wrapper a request hands around wraps HttpContext.Current's).
    /// </summary>
    public static bool HeadersWritten(HttpResponseBase response)
        => MonoHeadersSent != null && response is HttpResponseWrapper && HttpContext.Current != null
            ? HeadersWritten(HttpContext.Current.Response)
            : response.HeadersWritten;
}
