/*
 * Exposes two read-only redirect URL strings, one for data sources and one for model servers.
 */
namespace ObmeDor.UI.Controllers.Helper
{
    public interface IOAuthRedirectUrlResolver
    {
        string DataSourceRedirectUrl { get; }
        string ModelServerRedirectUrl { get; }
    }
}
