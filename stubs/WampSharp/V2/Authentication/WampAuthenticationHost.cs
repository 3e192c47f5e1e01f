// Part of the WampSharp stand-in (not served here): the router whose clients must authenticate.
namespace WampSharp.V2.Authentication
{
    /// <summary>
    /// A router that asks the factory for an authenticator for each joining client; a client the factory
    /// refuses, or that fails its challenge, is aborted.
    /// </summary>
    public class WampAuthenticationHost : WampHost
    {
        public WampAuthenticationHost(IWampSessionAuthenticatorFactory sessionAuthenticationFactory)
            : base(sessionAuthenticationFactory ?? throw new System.ArgumentNullException(nameof(sessionAuthenticationFactory)))
        {
        }
    }
}
