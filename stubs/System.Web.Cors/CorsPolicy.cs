// Stand-in for System.Web.Cors (package Microsoft.AspNet.Cors, not served), written from the callers: a CORS policy
// and the engine that answers a request's Origin and preflight headers from it.
using System.Collections.Generic;
using System.Linq;

namespace System.Web.Cors
{
    public class CorsPolicy
    {
        public bool AllowAnyHeader { get; set; }
        public bool AllowAnyMethod { get; set; }
        public bool AllowAnyOrigin { get; set; }
        public bool SupportsCredentials { get; set; }
        public long? PreflightMaxAge { get; set; }
        public IList<string> Origins { get; } = new List<string>();
        public IList<string> Methods { get; } = new List<string>();
        public IList<string> Headers { get; } = new List<string>();
        public IList<string> ExposedHeaders { get; } = new List<string>();
    }

    public class CorsRequestContext
    {
        public string Origin { get; set; }
        public string HttpMethod { get; set; }
        public string AccessControlRequestMethod { get; set; }
        public ISet<string> AccessControlRequestHeaders { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public bool IsPreflight => Origin != null && AccessControlRequestMethod != null && string.Equals(HttpMethod, "OPTIONS", StringComparison.OrdinalIgnoreCase);
    }

    public class CorsResult
    {
        public bool IsValid => ErrorMessages.Count == 0;
        public IList<string> ErrorMessages { get; } = new List<string>();
        public string AllowedOrigin { get; set; }
        public bool SupportsCredentials { get; set; }
        public IList<string> AllowedMethods { get; } = new List<string>();
        public IList<string> AllowedHeaders { get; } = new List<string>();
        public IList<string> AllowedExposedHeaders { get; } = new List<string>();
        public long? PreflightMaxAge { get; set; }

        /// <summary>The Access-Control-* response headers of this result.</summary>
        public IDictionary<string, string> ToResponseHeaders()
        {
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (AllowedOrigin != null) headers["Access-Control-Allow-Origin"] = AllowedOrigin;
            if (SupportsCredentials) headers["Access-Control-Allow-Credentials"] = "true";
            // Every allowed method is listed here, whereas System.Web.Cors leaves out the simple
            // methods GET, HEAD and POST.
            if (AllowedMethods.Count > 0) headers["Access-Control-Allow-Methods"] = string.Join(",", AllowedMethods);
            if (AllowedHeaders.Count > 0) headers["Access-Control-Allow-Headers"] = string.Join(",", AllowedHeaders);
            if (AllowedExposedHeaders.Count > 0) headers["Access-Control-Expose-Headers"] = string.Join(",", AllowedExposedHeaders);
            if (PreflightMaxAge.HasValue) headers["Access-Control-Max-Age"] = PreflightMaxAge.Value.ToString();
            return headers;
        }
    }

    public interface ICorsEngine
    {
        CorsResult EvaluatePolicy(CorsRequestContext requestContext, CorsPolicy policy);
    }

    public class CorsEngine : ICorsEngine
    {
        /// <summary>
        /// Null arguments are not checked here, whereas System.Web.Cors throws
        /// ArgumentNullException for either one.
        /// </summary>
        public CorsResult EvaluatePolicy(CorsRequestContext requestContext, CorsPolicy policy)
        {
            var result = new CorsResult();
            var origin = requestContext.Origin;
            if (!policy.AllowAnyOrigin && !policy.Origins.Contains(origin, StringComparer.OrdinalIgnoreCase))
            {
                result.ErrorMessages.Add("The origin '" + origin + "' is not allowed.");
                return result;
            }
            result.AllowedOrigin = policy.AllowAnyOrigin && !policy.SupportsCredentials ? "*" : origin;
            result.SupportsCredentials = policy.SupportsCredentials;

            if (!requestContext.IsPreflight)
            {
                foreach (var header in policy.ExposedHeaders) result.AllowedExposedHeaders.Add(header);
                return result;
            }

            var method = requestContext.AccessControlRequestMethod;
            // A refused method does not stop the header check here, and PreflightMaxAge is set
            // even when there are errors, whereas System.Web.Cors returns at the first failure and
            // sets the age only on success.
            if (!policy.AllowAnyMethod && !policy.Methods.Contains(method, StringComparer.OrdinalIgnoreCase))
                result.ErrorMessages.Add("The method '" + method + "' is not allowed.");
            else
                result.AllowedMethods.Add(method);

            var refused = requestContext.AccessControlRequestHeaders.Where(h => !policy.AllowAnyHeader && !policy.Headers.Contains(h, StringComparer.OrdinalIgnoreCase)).ToList();
            if (refused.Count > 0)
                result.ErrorMessages.Add("The headers '" + string.Join(",", refused) + "' are not allowed.");
            else
                foreach (var header in requestContext.AccessControlRequestHeaders) result.AllowedHeaders.Add(header);

            result.PreflightMaxAge = policy.PreflightMaxAge;
            return result;
        }
    }
}
