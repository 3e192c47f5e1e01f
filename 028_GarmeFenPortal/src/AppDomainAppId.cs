using Pelvazo.Primitives;

namespace GarmeFen.Portal
{
    /// <summary>
    /// The web application's id in its host (HttpRuntime.AppDomainAppId, e.g. "/LM/W3SVC/1/ROOT"; PortalModule
    /// registers it); the service bus tells this portal's instance apart by it.
    /// </summary>
    public class AppDomainAppId : TypedString
    {
        public AppDomainAppId(string value) : base(value)
        {
        }
    }
}
