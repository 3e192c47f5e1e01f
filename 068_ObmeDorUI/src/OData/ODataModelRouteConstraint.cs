using Microsoft.AspNet.OData.Extensions;
using Microsoft.AspNet.OData.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OData;
using System.Net.Http;
using System.Web;
using System.Web.Http.Routing;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.OData;

namespace ObmeDor.UI.OData;

/// <summary>
/// A route constraint to match an OData path with a Model
/// </summary>
internal class ODataModelRouteConstraint : ODataPathRouteConstraint
{
    private readonly ODataModelResolver _modelResolver;
    private readonly Serilog.ILogger _logger;

    public const string ODataModelProperties = nameof(ODataModelProperties);
    public const string ODataPublishedModel = nameof(ODataPublishedModel);

    public ODataModelRouteConstraint(ODataModelResolver modelResolver, string routeName, Serilog.ILogger logger) : base(routeName)
    {
        _modelResolver = modelResolver;
        _logger = logger;
    }

    public override bool Match(HttpRequestMessage request, IHttpRoute route, string parameterName, IDictionary<string, object> values, HttpRouteDirection routeDirection)
    {
        if (request == null)
            throw new ArgumentNullException(nameof(request));

        if (values == null)
            throw new ArgumentNullException(nameof(values));

        if (routeDirection != HttpRouteDirection.UriResolution)
            return true;

        object? oDataPath;
        object? org;

        if (values.TryGetValue(ODataRouteConstants.ODataPath, out oDataPath)
            && oDataPath is string oDataPathString
            && values.TryGetValue(OrgRouteProvider.RouteParameter, out org)
            && org is string orgName)
        {
            if (request.IsMetadataOnlyRequest())
            {
                //IMPORTANT
                //Service metadata request could be handled by any model so skip to subsequent route
                //This is to support OData endpoints" CSDL documentation
                return true;
            }

            ODataPath? odataPath = null;
            try
            {
                _modelResolver.FindModel(orgName, oDataPathString)
                              .Do(model =>
                              {
                                  // A stored password that differs from the published one means
                                  // the published SQL user is stale, so queries would fail until
                                  // the model is republished.
                                  if (model.Model.Data.ODataUserCredentials.Password != model.PublishedModel.Data.ODataUserCredentials.Password)
                                  {
                                      _logger.Information("The published password for the OData sql user does not match - the model needs to be republished");
                                      throw new ODataModelPublishingRequiredException();
                                  }

                                  if (!model.PublishedModel.Data.EnableOData)
                                  {
                                      _logger.Information("OData must be enabled on the model and then the model needs to be republished");
                                      throw new ODataNotEnabledException();
                                  }

                                  // Later request handling reads these two properties by key, so
                                  // they are set before the path is parsed.
                                  request.Properties[ODataModelProperties] = model.ModelProperties;
                                  request.Properties[ODataPublishedModel] = model.PublishedModel;

                                  // From here on only the path after the model prefix is parsed as
                                  // OData, so the model prefix becomes part of the service root.
                                  oDataPathString = model.RemainingPath;

                                  string absoluteUri = request.RequestUri.GetLeftPart(UriPartial.Path);
                                  string serviceRootUri = absoluteUri;
                                  if (!string.IsNullOrEmpty(oDataPathString))
                                  {
                                      serviceRootUri = RemoveODataPath(serviceRootUri, oDataPathString);
                                  }

                                  // This holds the OData path segment of the URI, not only the
                                  // query, and the real query string is appended to it. The
                                  // handler parses the two parts together.
                                  string? queryString = absoluteUri.Substring(serviceRootUri.Length);
                                  if (!string.IsNullOrEmpty(request.RequestUri.Query))
                                  {
                                      queryString += request.RequestUri.Query;
                                  }

                                  // A trailing escaped slash needs to be removed for parsing Uri Path definitions
                                  if (serviceRootUri.EndsWith(EscapedSlash, StringComparison.OrdinalIgnoreCase))
                                  {
                                      // Three characters is the length of an escaped slash "%2F".
                                      serviceRootUri = serviceRootUri.Substring(0, serviceRootUri.Length - 3);
                                  }

                                  // The request container has to be created before the mapped
                                  // model is resolved, because that model depends on the request,
                                  // which is exposed through ODataRequestMessageAccessor.
                                  IServiceProvider serviceProvider = request.CreateRequestContainer(RouteName);
                                  serviceProvider.GetRequiredService<ODataRequestMessageAccessor>().Request = request;
                                  var handler = serviceProvider.GetRequiredService<IODataPathHandler>();

                                  // An empty entity container means the user's roles expose no
                                  // tables, so the request is rejected with 403 before any
                                  // parsing.
                                  if (serviceProvider.GetRequiredService<MappedEdmModel>().Model.EntityContainer.Elements.None())
                                  {
                                      _logger.Information("User has authenticated, but doesn't have access to any tables in the warehouse");
                                      throw new ODataUserAccessException();
                                  }

                                  odataPath = handler.Parse(serviceRootUri, queryString, serviceProvider);
                              },
                              () =>
                              {
                                  //When no model is resolved the route match fails and falls through to the API handler i.e ODataModelsController
                              });
            }
            catch (ODataException)
            {
                // exception while parsing the OData path
                // and eventually return false
            }

            // Execution reaches here without a parsed path when no model matched or parsing threw
            // an ODataException. The other exceptions thrown above are not caught here and
            // propagate out of Match.
            if (odataPath is not null)
            {
                // please note that it's possible that no controllers exist for the requested resource - but that
                // will be detected once selected and directed to the error handler
                request.ODataProperties().Path = odataPath;
                request.ODataProperties().RouteName = RouteName;

                // If no controller is specified, determine the controller name from the path. Otherwise honor what was specified.
                if (!values.ContainsKey(ODataRouteConstants.Controller))
                {
                    string? controllerName = SelectControllerName(odataPath, request);
                    if (controllerName is not null)
                    {
                        values[ODataRouteConstants.Controller] = controllerName;
                    }
                }

                return true;
            }
        }

        // Every failed match disposes the request container so that a later route can create its
        // own.
        request.DeleteRequestContainer(true);
        return false;
    }

    // Performs a case-insensitive search to remove the last occurrence of the OData path from the Uri
    private static string RemoveODataPath(string uriString, string oDataPathString)
    {
        // The last character of the OData path should be at least after the first character.
        int oDataStart = uriString.Length - oDataPathString.Length - 1;

        // The URI must hold at least one character in front of the OData path. For example a URI
        // of length 10 with a path of length 9 gives 0 and is rejected.
        if (oDataStart <= 0)
        {
            throw new InvalidOperationException("Request Uri Is Too Short For ODataPath. the Uri is " + uriString + ", and the OData path is " + oDataPathString + ".");
        }

        string absoluteUri = uriString.Substring(0, oDataStart + 1);

        // We must first check whether the last segment of the AbsoluteUri is same as the ODataPath. This is because:
        // 1. The last segment of the Uri and the next leading separator in front of it can form a pattern that exist anywhere in the entire AbsoluteUri before
        //    the last segment. For example, if OData Path - "Products" and the original AbsoluteUri is "http://localhost/OData/Products/Products", The following
        //    pattern "/Products" shows up in multiple places. Except for the last segment, AbsoluteUri can misleadingly find it at the position after "localhost"
        //    if it is not checked explicitly.
        // 2. AbsoluteUri can be escaped. For example, if ODataPath = "Relationships/$ref" and the original AbsoluteUri is "http://localhost/OData/Relationships/$ref",
        //    the last segment of it is actually escaped as "Relationships/%24ref". Therefore, the last segment of the uri need to be unescaped before
        //    being compared with ODataPath, which is done in the following code.
        if (string.Equals(uriString.Substring(oDataStart + 1), oDataPathString, StringComparison.Ordinal))
        {
            // Get the new absoluteUri after removing the OData Path
            return absoluteUri;
        }

        // Loop finding the previous leading separator in the remaining part of the AbsoluteUri where the OData Path resides,
        // and check whether the left part after the separator is same as the OData Path.
        do
        {
            // The search starts in front of the current candidate, so each pass moves the split
            // point one separator further left.
            int lastNormalSeparatorStart = absoluteUri.LastIndexOf('/', oDataStart - 1);
            int lastEscapeSeparatorStart = absoluteUri.LastIndexOf(EscapedSlash, oDataStart - 1, StringComparison.OrdinalIgnoreCase);

            // If both are -1, the OData path is not found.
            if (lastNormalSeparatorStart > lastEscapeSeparatorStart)
            {
                oDataStart = lastNormalSeparatorStart;
            }
            else if (lastEscapeSeparatorStart >= 0)
            {
                // This puts oDataStart on the last character of "%2F" so that the substring after
                // it starts just past the escape, as it does after a plain '/'.
                oDataStart = lastEscapeSeparatorStart + EscapedSlash.Length - 1;
            }
            else
            {
                throw new InvalidOperationException("The OData path is not found. The Uri is " + uriString + ", and the OData path is " + oDataPathString + ".");
            }

            // The service root keeps the separator found, so a plain-slash split leaves the root
            // ending in '/'.
            absoluteUri = uriString.Substring(0, oDataStart + 1);

            // We need to unescape the OData Uri path before the comparison below
            if (string.Equals(Uri.UnescapeDataString(uriString.Substring(oDataStart + 1)), oDataPathString, StringComparison.Ordinal))
            {
                // Get the new absoluteUri after removing the OData Path
                return absoluteUri;
            }
        }
        while (oDataStart != 0);

        // This is reached only when the scan reaches index 0 without a match.
        throw new InvalidOperationException("The OData path is not found. The Uri is " + uriString + ", and the OData path is " + oDataPathString + ".");
    }

    private static readonly string EscapedSlash = Uri.HexEscape('/');
}

/// <summary>
/// Exception thrown in ODataModelRouteConstraint when the model requires republishing.
/// </summary>
public class ODataModelPublishingRequiredException : Exception
{
    public ODataModelPublishingRequiredException() : base("Model requires publishing")
    {
    }
}

/// <summary>
/// Exception thrown in ODataModelRouteConstraint when OData is not enabled on the published model.
/// </summary>
public class ODataNotEnabledException : Exception
{
    public ODataNotEnabledException() : base("OData must be enabled and the model republished")
    {
    }
}

/// <summary>
/// Exception thrown in ODataModelRouteConstraint when user has access to model but does not have access to any tables.
/// </summary>
public class ODataUserAccessException : HttpException
{
    public ODataUserAccessException() : base(403, "User hasn't been granted access to this database. Ensure user has been added to a model role, and the role has been published.")
    {
    }
}
