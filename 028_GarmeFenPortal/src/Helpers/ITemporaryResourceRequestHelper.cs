/*
 * Builds a URL for a temporary resource, then detects and reads that resource from an HttpRequest.
 */
using System.Web;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Helpers;

public interface ITemporaryResourceRequestHelper
{
    string CreateUrlForResource(Resource resource);
    bool IsResourceInRequest(HttpRequest request);
    Resource GetResourceFromRequest(HttpRequest request);
}
