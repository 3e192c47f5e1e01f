using System.Security.Claims;
using System.Security.Principal;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// Signs in viewers of a shared link: a known link id gives an identity of its own
    /// ("permalink:" + link id, authentication type "Permalink"), and that identity or its name gives
    /// a user whose id is a <see cref="PermalinkUserId"/> (resource and link). Unknown links and other
    /// identities give null, so callers fall back to the usual sign-in and directory.
    /// </summary>
    [SingleInstance]
    public class PermalinkAuthentication
    {
        public const string AuthenticationType = "Permalink";
        private const string UserNamePrefix = "permalink:";

        private readonly IPermalinksRepository permalinks;

        public PermalinkAuthentication(IPermalinksRepository permalinks)
        {
            this.permalinks = permalinks;
        }

        public ClaimsIdentity PermalinkIdentity(string linkId)
        {
            var permalink = permalinks.Get(linkId);
            if (permalink == null)
                return null;
            return new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, UserNamePrefix + permalink.LinkId) },
                AuthenticationType);
        }

        public User PermalinkUser(string userName)
        {
            if (userName == null || !userName.StartsWith(UserNamePrefix))
                return null;
            var permalink = permalinks.Get(userName.Substring(UserNamePrefix.Length));
            if (permalink == null)
                return null;
            var id = new PermalinkUserId { ResourceId = permalink.ResourceId, LinkId = permalink.LinkId };
            return new User(permalink.Slug, userName, userName, id);
        }

        public User PermalinkUser(IIdentity identity)
        {
            return identity?.AuthenticationType == AuthenticationType ? PermalinkUser(identity.Name) : null;
        }
    }
}
