// Stand-in for Microsoft.Owin.Cors (the package can't be had here), written from the callers: a request with an
// Origin header is checked against the policy the options' provider resolves for it; a preflight is answered here,
// other requests get the Access-Control-* headers and go on.
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Cors;
using Microsoft.Owin;
using Microsoft.Owin.Cors;

namespace Microsoft.Owin.Cors
{
    public interface ICorsPolicyProvider
    {
        Task<CorsPolicy> GetCorsPolicyAsync(IOwinRequest request);
    }

    public class CorsPolicyProvider : ICorsPolicyProvider
    {
        public Func<IOwinRequest, Task<CorsPolicy>> PolicyResolver { get; set; } = _ => Task.FromResult<CorsPolicy>(null);

        public virtual Task<CorsPolicy> GetCorsPolicyAsync(IOwinRequest request) => PolicyResolver(request);
    }

    public class CorsOptions
    {
        public static CorsOptions AllowAll => new CorsOptions
        {
            PolicyProvider = new CorsPolicyProvider
            {
                PolicyResolver = _ => Task.FromResult(new CorsPolicy { AllowAnyHeader = true, AllowAnyMethod = true, AllowAnyOrigin = true, SupportsCredentials = true })
            }
        };

        public ICorsPolicyProvider PolicyProvider { get; set; }
        public ICorsEngine CorsEngine { get; set; }
    }

    public class CorsMiddleware : OwinMiddleware
    {
        private readonly CorsOptions _options;

        public CorsMiddleware(OwinMiddleware next, CorsOptions options) : base(next)
        {
            _options = options ?? throw new ArgumentNullException(nameof(options));
        }

        public override async Task Invoke(IOwinContext context)
        {
            var origin = context.Request.Headers.Get("Origin");
            var policy = origin == null || _options.PolicyProvider == null ? null : await _options.PolicyProvider.GetCorsPolicyAsync(context.Request).ConfigureAwait(false);
            if (policy == null)
            {
                await Next.Invoke(context).ConfigureAwait(false);
                return;
            }

            var request = new CorsRequestContext
            {
                Origin = origin,
                HttpMethod = context.Request.Method,
                AccessControlRequestMethod = context.Request.Headers.Get("Access-Control-Request-Method"),
            };
            foreach (var header in (context.Request.Headers.Get("Access-Control-Request-Headers") ?? "").Split(',').Select(h => h.Trim()).Where(h => h.Length > 0))
                request.AccessControlRequestHeaders.Add(header);

            var result = (_options.CorsEngine ?? new CorsEngine()).EvaluatePolicy(request, policy);
            if (result.IsValid)
                foreach (var header in result.ToResponseHeaders())
                    context.Response.Headers.Set(header.Key, header.Value);

            if (request.IsPreflight)
            {
                context.Response.StatusCode = result.IsValid ? 200 : 400;
                return;
            }
            await Next.Invoke(context).ConfigureAwait(false);
        }
    }
}

namespace Owin
{
    public static class CorsExtensions
    {
        public static IAppBuilder UseCors(this IAppBuilder app, CorsOptions options) => app.Use(typeof(CorsMiddleware), options);
    }
}
