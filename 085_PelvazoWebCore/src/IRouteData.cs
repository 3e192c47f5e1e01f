/*
 * Read-only route values and data tokens, plus a flag that marks Web API routes.
 */
using System.Collections.Generic;
using System.Web;

namespace Pelvazo.Web.Core
{
    public interface IRouteData
    {
        IReadOnlyDictionary<string, object> Values { get; }
        IReadOnlyDictionary<string, object> DataTokens { get; }
        bool IsWebApiRoute { get; }
    }
}
