// Stand-in for Microsoft.Owin.Host.SystemWeb's module (the package can't be had here), written from the callers:
// finds the application's OWIN startup (appSetting "owin:appStartup", else [assembly: OwinStartup]), builds its
// pipeline once, and runs it for every request over an OWIN environment of the HttpContext. Stage markers
// (UseStageMarker) split the pipeline over the System.Web events; where the pipeline's end is reached the request
// goes on to System.Web's own handler (MVC, Web Forms), else the pipeline answered it and the request completes.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Web;
using System.Web.Compilation;
using Microsoft.Owin.Builder;
using Microsoft.Owin.Extensions;
using Owin;

namespace Microsoft.Owin.Host.SystemWeb
{
    using AppFunc = Func<IDictionary<string, object>, Task>;

    public sealed class OwinHttpModule : IHttpModule
    {
        private static readonly object Sync = new object();
        private static bool _built;
        private static AppFunc _app;
        private static List<StageMarker> _markers = new List<StageMarker>();
        private static PipelineStage _firstStage = PipelineStage.PreHandlerExecute;

        public void Init(HttpApplication application)
        {
            application.BeginRequest += (s, e) => OwinRequestState.Begin(application.Context);
            application.PreSendRequestHeaders += (s, e) => OwinRequestState.Get(application.Context)?.SendingHeaders();
            foreach (PipelineStage stage in Enum.GetValues(typeof(PipelineStage)))
            {
                var helper = new EventHandlerTaskAsyncHelper((s, e) => RunStage(application, stage));
                AddStageHandler(application, stage, helper);
            }
            var end = new EventHandlerTaskAsyncHelper((s, e) => OwinRequestState.Get(application.Context)?.EndAsync() ?? Task.CompletedTask);
            application.AddOnEndRequestAsync(end.BeginEventHandler, end.EndEventHandler);
        }

        public void Dispose()
        {
        }

        private static void AddStageHandler(HttpApplication application, PipelineStage stage, EventHandlerTaskAsyncHelper h)
        {
            switch (stage)
            {
                case PipelineStage.Authenticate: application.AddOnAuthenticateRequestAsync(h.BeginEventHandler, h.EndEventHandler); break;
                case PipelineStage.PostAuthenticate: application.AddOnPostAuthenticateRequestAsync(h.BeginEventHandler, h.EndEventHandler); break;
                case PipelineStage.Authorize: application.AddOnAuthorizeRequestAsync(h.BeginEventHandler, h.EndEventHandler); break;
                case PipelineStage.PostAuthorize: application.AddOnPostAuthorizeRequestAsync(h.BeginEventHandler, h.EndEventHandler); break;
                case PipelineStage.ResolveCache: application.AddOnResolveRequestCacheAsync(h.BeginEventHandler, h.EndEventHandler); break;
                case PipelineStage.PostResolveCache: application.AddOnPostResolveRequestCacheAsync(h.BeginEventHandler, h.EndEventHandler); break;
                case PipelineStage.MapHandler: application.AddOnMapRequestHandlerAsync(h.BeginEventHandler, h.EndEventHandler); break;
                case PipelineStage.PostMapHandler: application.AddOnPostMapRequestHandlerAsync(h.BeginEventHandler, h.EndEventHandler); break;
                case PipelineStage.AcquireState: application.AddOnAcquireRequestStateAsync(h.BeginEventHandler, h.EndEventHandler); break;
                case PipelineStage.PostAcquireState: application.AddOnPostAcquireRequestStateAsync(h.BeginEventHandler, h.EndEventHandler); break;
                case PipelineStage.PreHandlerExecute: application.AddOnPreRequestHandlerExecuteAsync(h.BeginEventHandler, h.EndEventHandler); break;
            }
        }

        private static async Task RunStage(HttpApplication application, PipelineStage stage)
        {
            EnsureBuilt();
            var state = OwinRequestState.Get(application.Context);
            if (_app == null || state == null || state.Completed)
                return;

            Task running;
            if (!state.Started)
            {
                if (stage != _firstStage) return;
                state.Started = true;
                running = state.Start(_app);
            }
            else if (state.Pending != null && state.Pending.Stage == stage)
            {
                running = state.Resume();
            }
            else
            {
                return;
            }

            if (await state.WaitAsync(running).ConfigureAwait(false))
            {
                // The pipeline answered the request.
                state.Completed = true;
                state.Flush();
                application.CompleteRequest();
            }
            else
            {
                // The pipeline went on past this stage (to a later stage or to System.Web's handler).
                state.Flush();
            }
        }

        private static void EnsureBuilt()
        {
            if (_built) return;
            lock (Sync)
            {
                if (_built) return;
                var startup = FindStartup();
                if (startup != null)
                {
                    var builder = new AppBuilder();
                    var markers = new List<StageMarker>();
                    builder.Properties["host.AppName"] = HttpRuntime.AppDomainAppId;
                    builder.Properties["builder.DefaultApp"] = (AppFunc)OwinRequestState.PassThrough;
                    builder.Properties["integratedpipeline.StageMarker"] = (Action<IAppBuilder, string>)((app, stageName) =>
                    {
                        var marker = new StageMarker((PipelineStage)Enum.Parse(typeof(PipelineStage), stageName, true));
                        markers.Add(marker);
                        app.Use(new Func<AppFunc, AppFunc>(next => env => OwinRequestState.FromEnvironment(env).Yield(marker, next)));
                    });
                    startup(builder);
                    _app = (AppFunc)builder.Build(typeof(AppFunc));

                    // A segment runs in the stage of the marker after it (PreHandlerExecute after the last one); stages only go forward.
                    var stage = markers.Count > 0 ? markers[0].SegmentStage : PipelineStage.PreHandlerExecute;
                    _firstStage = stage;
                    for (var i = 0; i < markers.Count; i++)
                    {
                        var next = i + 1 < markers.Count ? markers[i + 1].SegmentStage : PipelineStage.PreHandlerExecute;
                        if (next < markers[i].SegmentStage) next = markers[i].SegmentStage;
                        markers[i].NextStage = next;
                    }
                    _markers = markers;
                }
                _built = true;
            }
        }

        /// <summary>The Configuration(IAppBuilder) of the startup class named by "owin:appStartup" or by [assembly: OwinStartup].</summary>
        private static Action<IAppBuilder> FindStartup()
        {
            if (string.Equals(ConfigurationManager.AppSettings["owin:AutomaticAppStartup"], "false", StringComparison.OrdinalIgnoreCase))
                return null;

            Type type = null;
            var methodName = "Configuration";
            var setting = ConfigurationManager.AppSettings["owin:appStartup"];
            var assemblies = BuildManager.GetReferencedAssemblies().Cast<Assembly>().ToList();
            if (!string.IsNullOrWhiteSpace(setting))
            {
                var attribute = assemblies.SelectMany(a => a.GetCustomAttributes<OwinStartupAttribute>())
                                          .FirstOrDefault(a => string.Equals(a.FriendlyName, setting, StringComparison.OrdinalIgnoreCase));
                if (attribute != null)
                {
                    type = attribute.StartupType;
                    if (!string.IsNullOrEmpty(attribute.MethodName)) methodName = attribute.MethodName;
                }
                else
                {
                    type = Type.GetType(setting, throwOnError: false)
                           ?? assemblies.Select(a => a.GetType(setting.Split(',')[0].Trim(), false)).FirstOrDefault(t => t != null)
                           ?? throw new EntryPointNotFoundException("The OWIN startup class '" + setting + "' (appSetting owin:appStartup) was not found.");
                }
            }
            else
            {
                var attribute = assemblies.SelectMany(a => a.GetCustomAttributes<OwinStartupAttribute>())
                                          .FirstOrDefault(a => string.IsNullOrEmpty(a.FriendlyName));
                // With no unnamed [assembly: OwinStartup] attribute this stub returns null, so no
                // pipeline is built and every request goes straight to System.Web. The Katana
                // loader also looks for a class named Startup by naming convention. When it finds
                // no startup at all, it throws EntryPointNotFoundException listing what it tried.
                if (attribute == null) return null;
                type = attribute.StartupType;
                if (!string.IsNullOrEmpty(attribute.MethodName)) methodName = attribute.MethodName;
            }

            var method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static, null, new[] { typeof(IAppBuilder) }, null)
                         ?? throw new EntryPointNotFoundException("The OWIN startup class " + type.FullName + " has no " + methodName + "(IAppBuilder) method.");
            var instance = method.IsStatic ? null : Activator.CreateInstance(type);
            return app =>
            {
                try
                {
                    method.Invoke(instance, new object[] { app });
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            };
        }
    }

    internal sealed class StageMarker
    {
        public StageMarker(PipelineStage segmentStage) => SegmentStage = segmentStage;

        /// <summary>The stage the middleware before this marker runs in.</summary>
        public PipelineStage SegmentStage { get; }

        /// <summary>The stage the middleware after this marker runs in.</summary>
        public PipelineStage NextStage { get; set; } = PipelineStage.PreHandlerExecute;
    }
}
