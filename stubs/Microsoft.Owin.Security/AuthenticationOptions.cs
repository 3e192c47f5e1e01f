// Stand-in for Microsoft.Owin.Security's options and ticket (the package can't be had here), written from the callers.
using System.Security.Claims;

namespace Microsoft.Owin.Security
{
    /// <summary>Active middleware authenticates every request and answers 401s; passive middleware acts only when named.</summary>
    public enum AuthenticationMode
    {
        Active = 0,
        Passive = 1
    }

    public abstract class AuthenticationOptions
    {
        private string _authenticationType;

        protected AuthenticationOptions(string authenticationType)
        {
            Description = new AuthenticationDescription();
            AuthenticationType = authenticationType;
            AuthenticationMode = AuthenticationMode.Active;
        }

        public string AuthenticationType
        {
            get => _authenticationType;
            set
            {
                _authenticationType = value;
                Description.AuthenticationType = value;
            }
        }

        public AuthenticationMode AuthenticationMode { get; set; }
        public AuthenticationDescription Description { get; set; }
    }

    /// <summary>An identity with the properties of its sign-in (issued/expires, persistence, redirect).</summary>
    public class AuthenticationTicket
    {
        public AuthenticationTicket(ClaimsIdentity identity, AuthenticationProperties properties)
        {
            Identity = identity;
            Properties = properties ?? new AuthenticationProperties();
        }

        public ClaimsIdentity Identity { get; private set; }
        public AuthenticationProperties Properties { get; private set; }
    }

    public interface ISecureDataFormat<TData>
    {
        string Protect(TData data);
        TData Unprotect(string protectedText);
    }
}
