// Stand-in for Microsoft.Owin's IAppBuilder extensions (the package can't be had here), written from the
// callers: inline middleware over the typed context, typed middleware, and the end of a pipeline.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Owin;

namespace Owin
{
    using AppFunc = Func<IDictionary<string, object>, Task>;

    public static class AppBuilderUseExtensions
    {
        /// <summary>Adds the middleware type T, constructed with the next component and <paramref name="args"/>.</summary>
        public static IAppBuilder Use<T>(this IAppBuilder app, params object[] args) => app.Use(typeof(T), args);

        /// <summary>Adds inline middleware; calling the second argument runs the rest of the pipeline.</summary>
        public static IAppBuilder Use(this IAppBuilder app, Func<IOwinContext, Func<Task>, Task> handler)
            => app.Use(new Func<AppFunc, AppFunc>(next => env => handler(new OwinContext(env), () => next(env))));

        /// <summary>Ends the pipeline with <paramref name="handler"/>.</summary>
        public static void Run(this IAppBuilder app, Func<IOwinContext, Task> handler)
            => app.Use(new Func<AppFunc, AppFunc>(_ => env => handler(new OwinContext(env))));
    }
}

namespace Microsoft.Owin.Extensions
{
    using global::Owin;

    /// <summary>The stages of the IIS/System.Web request pipeline a part of the OWIN pipeline can run in.</summary>
    public enum PipelineStage
    {
        Authenticate = 0,
        PostAuthenticate = 1,
        Authorize = 2,
        PostAuthorize = 3,
        ResolveCache = 4,
        PostResolveCache = 5,
        MapHandler = 6,
        PostMapHandler = 7,
        AcquireState = 8,
        PostAcquireState = 9,
        PreHandlerExecute = 10,
    }

    public static class IntegratedPipelineExtensions
    {
        private const string StageMarkerKey = "integratedpipeline.StageMarker";

        /// <summary>The middleware added before this call (and after the previous marker) runs in <paramref name="stage"/>; hosts without stages ignore it.</summary>
        public static IAppBuilder UseStageMarker(this IAppBuilder app, PipelineStage stage)
        {
            if (app.Properties.TryGetValue(StageMarkerKey, out var marker) && marker is Action<IAppBuilder, string> addMarker)
                addMarker(app, stage.ToString());
            return app;
        }

        public static IAppBuilder UseStageMarker(this IAppBuilder app, string stageName)
            => app.UseStageMarker((PipelineStage)Enum.Parse(typeof(PipelineStage), stageName, ignoreCase: true));
    }
}
