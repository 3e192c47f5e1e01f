using System.Web;
using Autofac.AttributeExtensions;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// The session of the request being served (ASP.NET's session id); none outside a request or where the request has
    /// no session state. Nothing implemented <see cref="ISessionContext"/>, which the single-instance session message
    /// sender and the activity log read while serving a request.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ISessionContext) })]
    public class HttpSessionContext : ISessionContext
    {
        public SessionId SessionId => HttpContext.Current?.Session is { } session ? new SessionId(session.SessionID) : null;
    }
}
