// Stand-in for Microsoft.Owin's Map extension (the package can't be had here), written from the
// callers: a branch of the pipeline that answers the requests under one path.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Owin.Mapping;

namespace Owin
{
    using AppFunc = Func<IDictionary<string, object>, Task>;

    public static class MapExtensions
    {
        /// <summary>
        /// Runs the branch built by <paramref name="configuration"/> for requests whose path starts with
        /// <paramref name="pathMatch"/> (a leading '/', no trailing '/'); others go on down the pipeline.
        /// </summary>
        public static IAppBuilder Map(this IAppBuilder app, string pathMatch, Action<IAppBuilder> configuration)
        {
            if (pathMatch == null) throw new ArgumentNullException(nameof(pathMatch));
            if (pathMatch.Length > 0 && pathMatch[0] != '/' || pathMatch.EndsWith("/", StringComparison.Ordinal))
                throw new ArgumentException("The path must start with '/' and must not end with '/'", nameof(pathMatch));

            var branchBuilder = app.New();
            configuration(branchBuilder);
            var branch = (AppFunc)branchBuilder.Build(typeof(AppFunc));
            return app.Use(new Func<AppFunc, AppFunc>(next => new MapMiddleware(next, branch, pathMatch).Invoke));
        }
    }
}

namespace Microsoft.Owin.Mapping
{
    using AppFunc = Func<IDictionary<string, object>, Task>;

    /// <summary>Moves the matched path prefix from the request path to the path base while the branch runs.</summary>
    public class MapMiddleware
    {
        private readonly AppFunc _next;
        private readonly AppFunc _branch;
        private readonly string _pathMatch;

        public MapMiddleware(AppFunc next, AppFunc branch, string pathMatch)
        {
            _next = next;
            _branch = branch;
            _pathMatch = pathMatch;
        }

        public async Task Invoke(IDictionary<string, object> environment)
        {
            var path = environment.TryGetValue("owin.RequestPath", out var p) ? (string)p ?? "" : "";
            if (!StartsWithSegments(path, _pathMatch))
            {
                await _next(environment).ConfigureAwait(false);
                return;
            }

            var pathBase = environment.TryGetValue("owin.RequestPathBase", out var b) ? (string)b ?? "" : "";
            environment["owin.RequestPathBase"] = pathBase + _pathMatch;
            environment["owin.RequestPath"] = path.Substring(_pathMatch.Length);
            try
            {
                await _branch(environment).ConfigureAwait(false);
            }
            finally
            {
                environment["owin.RequestPathBase"] = pathBase;
                environment["owin.RequestPath"] = path;
            }
        }

        private static bool StartsWithSegments(string path, string prefix) =>
            path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)
            && (path.Length == prefix.Length || path[prefix.Length] == '/');
    }
}
