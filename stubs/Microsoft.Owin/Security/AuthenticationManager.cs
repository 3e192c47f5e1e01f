// Stand-in for Microsoft.Owin's authentication manager (the package can't be had here), written from the
// callers: sign-in, sign-out and challenge are recorded in the OWIN environment for the authentication
// middleware (Microsoft.Owin.Security) to act on when the response starts; AuthenticateAsync asks the
// authentication handlers the request passed through.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading.Tasks;

namespace Microsoft.Owin.Security
{
    public interface IAuthenticationManager
    {
        ClaimsPrincipal User { get; set; }
        AuthenticationResponseChallenge AuthenticationResponseChallenge { get; set; }
        AuthenticationResponseGrant AuthenticationResponseGrant { get; set; }
        AuthenticationResponseRevoke AuthenticationResponseRevoke { get; set; }
        IEnumerable<AuthenticationDescription> GetAuthenticationTypes();
        IEnumerable<AuthenticationDescription> GetAuthenticationTypes(Func<AuthenticationDescription, bool> predicate);
        Task<AuthenticateResult> AuthenticateAsync(string authenticationType);
        Task<IEnumerable<AuthenticateResult>> AuthenticateAsync(string[] authenticationTypes);
        void Challenge(AuthenticationProperties properties, params string[] authenticationTypes);
        void Challenge(params string[] authenticationTypes);
        void SignIn(AuthenticationProperties properties, params ClaimsIdentity[] identities);
        void SignIn(params ClaimsIdentity[] identities);
        void SignOut(AuthenticationProperties properties, params string[] authenticationTypes);
        void SignOut(params string[] authenticationTypes);
    }

    /// <summary>An authentication handler as the manager sees it (registered in the environment while the request passes it).</summary>
    public interface IAuthenticationSource
    {
        AuthenticationDescription Description { get; }
        Task<AuthenticateResult> AuthenticateAsync();
    }

    internal class AuthenticationManager : IAuthenticationManager
    {
        internal const string SourcesKey = "security.Sources";
        private const string ChallengeKey = "security.Challenge";
        private const string GrantKey = "security.SignIn";
        private const string RevokeKey = "security.SignOut";

        private readonly IOwinContext _context;

        public AuthenticationManager(IOwinContext context) => _context = context;

        public ClaimsPrincipal User
        {
            get => _context.Request.User is { } user ? user as ClaimsPrincipal ?? new ClaimsPrincipal(user) : null;
            set => _context.Request.User = value;
        }

        public AuthenticationResponseChallenge AuthenticationResponseChallenge
        {
            get => _context.Get<AuthenticationResponseChallenge>(ChallengeKey);
            set => _context.Set(ChallengeKey, value);
        }

        public AuthenticationResponseGrant AuthenticationResponseGrant
        {
            get => _context.Get<AuthenticationResponseGrant>(GrantKey);
            set => _context.Set(GrantKey, value);
        }

        public AuthenticationResponseRevoke AuthenticationResponseRevoke
        {
            get => _context.Get<AuthenticationResponseRevoke>(RevokeKey);
            set => _context.Set(RevokeKey, value);
        }

        private IEnumerable<IAuthenticationSource> Sources => _context.Get<List<IAuthenticationSource>>(SourcesKey) ?? Enumerable.Empty<IAuthenticationSource>();

        public IEnumerable<AuthenticationDescription> GetAuthenticationTypes() => GetAuthenticationTypes(_ => true);

        public IEnumerable<AuthenticationDescription> GetAuthenticationTypes(Func<AuthenticationDescription, bool> predicate)
            => Sources.Select(s => s.Description).Where(predicate).ToList();

        public async Task<AuthenticateResult> AuthenticateAsync(string authenticationType)
            => (await AuthenticateAsync(new[] { authenticationType }).ConfigureAwait(false)).FirstOrDefault();

        public async Task<IEnumerable<AuthenticateResult>> AuthenticateAsync(string[] authenticationTypes)
        {
            var results = new List<AuthenticateResult>();
            foreach (var source in Sources.Where(s => authenticationTypes.Contains(s.Description.AuthenticationType, StringComparer.Ordinal)).ToList())
            {
                var result = await source.AuthenticateAsync().ConfigureAwait(false);
                if (result?.Identity != null) results.Add(result);
            }
            return results;
        }

        public void Challenge(AuthenticationProperties properties, params string[] authenticationTypes)
        {
            _context.Response.StatusCode = 401;
            var existing = AuthenticationResponseChallenge;
            // A second challenge here keeps the earlier authentication types but replaces the
            // earlier properties with the new ones. The earlier properties survive only when null
            // is passed, and the params overload always passes a new empty set. Katana instead
            // copies the new properties' entries into the earlier challenge's properties, so a
            // value such as RedirectUri is kept.
            AuthenticationResponseChallenge = existing == null
                ? new AuthenticationResponseChallenge(authenticationTypes, properties)
                : new AuthenticationResponseChallenge(existing.AuthenticationTypes.Concat(authenticationTypes).ToArray(), properties ?? existing.Properties);
        }

        public void Challenge(params string[] authenticationTypes) => Challenge(new AuthenticationProperties(), authenticationTypes);

        public void SignIn(AuthenticationProperties properties, params ClaimsIdentity[] identities)
        {
            // Any pending sign-out is dropped whole here. Katana drops from it only the types that
            // match an identity being signed in, and clears it only when none are left.
            AuthenticationResponseRevoke = null;
            // A pending grant is replaced here. Katana adds the new identities to those of the
            // earlier grant and copies the new properties into its properties.
            AuthenticationResponseGrant = new AuthenticationResponseGrant(new ClaimsPrincipal(identities), properties ?? new AuthenticationProperties());
        }

        public void SignIn(params ClaimsIdentity[] identities) => SignIn(new AuthenticationProperties(), identities);

        public void SignOut(AuthenticationProperties properties, params string[] authenticationTypes)
        {
            // The whole pending grant is dropped here. Katana removes from it only the identities
            // whose authentication type is being signed out.
            AuthenticationResponseGrant = null;
            // A pending sign-out is replaced here. Katana adds these types to the earlier ones and
            // merges the properties.
            AuthenticationResponseRevoke = new AuthenticationResponseRevoke(authenticationTypes, properties ?? new AuthenticationProperties());
        }

        public void SignOut(params string[] authenticationTypes) => SignOut(new AuthenticationProperties(), authenticationTypes);
    }

    public class AuthenticationProperties
    {
        internal const string IssuedUtcKey = ".issued";
        internal const string ExpiresUtcKey = ".expires";
        internal const string IsPersistentKey = ".persistent";
        internal const string RedirectUriKey = ".redirect";
        internal const string RefreshKey = ".refresh";

        public AuthenticationProperties() : this(null)
        {
        }

        public AuthenticationProperties(IDictionary<string, string> dictionary)
            => Dictionary = dictionary ?? new Dictionary<string, string>(StringComparer.Ordinal);

        public IDictionary<string, string> Dictionary { get; }

        public bool IsPersistent
        {
            get => Dictionary.ContainsKey(IsPersistentKey);
            set
            {
                if (value) Dictionary[IsPersistentKey] = string.Empty;
                else Dictionary.Remove(IsPersistentKey);
            }
        }

        public string RedirectUri
        {
            get => Dictionary.TryGetValue(RedirectUriKey, out var value) ? value : null;
            set => SetOrRemove(RedirectUriKey, value);
        }

        public DateTimeOffset? IssuedUtc { get => GetDate(IssuedUtcKey); set => SetDate(IssuedUtcKey, value); }
        public DateTimeOffset? ExpiresUtc { get => GetDate(ExpiresUtcKey); set => SetDate(ExpiresUtcKey, value); }

        public bool? AllowRefresh
        {
            get => Dictionary.TryGetValue(RefreshKey, out var value) && bool.TryParse(value, out var b) ? b : (bool?)null;
            set => SetOrRemove(RefreshKey, value?.ToString());
        }

        private DateTimeOffset? GetDate(string key)
            => Dictionary.TryGetValue(key, out var value)
               && DateTimeOffset.TryParseExact(value, "r", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var date)
                ? date
                : (DateTimeOffset?)null;

        private void SetDate(string key, DateTimeOffset? value) => SetOrRemove(key, value?.ToString("r", CultureInfo.InvariantCulture));

        private void SetOrRemove(string key, string value)
        {
            if (value == null) Dictionary.Remove(key);
            else Dictionary[key] = value;
        }
    }

    public class AuthenticationDescription
    {
        public AuthenticationDescription() : this(null)
        {
        }

        public AuthenticationDescription(IDictionary<string, object> properties)
            => Properties = properties ?? new Dictionary<string, object>(StringComparer.Ordinal);

        public IDictionary<string, object> Properties { get; }

        public string AuthenticationType
        {
            get => Properties.TryGetValue("AuthenticationType", out var value) ? value as string : null;
            set => Properties["AuthenticationType"] = value;
        }

        public string Caption
        {
            get => Properties.TryGetValue("Caption", out var value) ? value as string : null;
            set => Properties["Caption"] = value;
        }
    }

    public class AuthenticateResult
    {
        public AuthenticateResult(IIdentity identity, AuthenticationProperties properties, AuthenticationDescription description)
        {
            if (identity != null)
                Identity = identity as ClaimsIdentity ?? new ClaimsIdentity(identity);
            Properties = properties;
            Description = description;
        }

        public ClaimsIdentity Identity { get; }
        public AuthenticationProperties Properties { get; }
        public AuthenticationDescription Description { get; }
    }

    public class AuthenticationResponseChallenge
    {
        public AuthenticationResponseChallenge(string[] authenticationTypes, AuthenticationProperties properties)
        {
            AuthenticationTypes = authenticationTypes ?? new string[0];
            Properties = properties ?? new AuthenticationProperties();
        }

        public string[] AuthenticationTypes { get; }
        public AuthenticationProperties Properties { get; }
    }

    public class AuthenticationResponseGrant
    {
        public AuthenticationResponseGrant(ClaimsIdentity identity, AuthenticationProperties properties)
            : this(new ClaimsPrincipal(identity), properties)
        {
        }

        public AuthenticationResponseGrant(ClaimsPrincipal principal, AuthenticationProperties properties)
        {
            Principal = principal;
            Properties = properties;
        }

        public ClaimsPrincipal Principal { get; }
        public ClaimsIdentity Identity => Principal?.Identities.FirstOrDefault();
        public AuthenticationProperties Properties { get; }
    }

    public class AuthenticationResponseRevoke
    {
        public AuthenticationResponseRevoke(string[] authenticationTypes) : this(authenticationTypes, new AuthenticationProperties())
        {
        }

        public AuthenticationResponseRevoke(string[] authenticationTypes, AuthenticationProperties properties)
        {
            AuthenticationTypes = authenticationTypes ?? new string[0];
            Properties = properties;
        }

        public string[] AuthenticationTypes { get; }
        public AuthenticationProperties Properties { get; }
    }
}
