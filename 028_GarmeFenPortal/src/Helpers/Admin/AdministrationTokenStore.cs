/*
 * Keeps the administration token in an HttpOnly cookie, encrypted with the shared secure key. Set
 * encrypts the token and adds the cookie to the response, and Get reads it back from the request
 * and decrypts it.
 */
using System.Web;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using Pelvazo.Cryptography;
using Pelvazo.Primitives;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers.Admin
{
    public class AdministrationTokenStore : IAdministrationTokenStore
    {
        private readonly ISharedSecureKey secureKey;
        internal const string CookieName = "administrationToken";
        private readonly HttpContextBase _httpContext;

        public AdministrationTokenStore([NotNull] HttpContextBase httpContext, ISharedSecureKey secureKey)
        {
            this.secureKey = secureKey;
            _httpContext = httpContext;
        }

        public string Get()
        {
            var cookie = _httpContext.Request.Cookies[CookieName];
            // A missing cookie, an empty value, or a value that does not decrypt with the current
            // key all give null instead of an exception.
            return cookie != null && cookie.Value.IsNotEmpty() && RijndaelEncryptDecrypt.TryDecrypt(cookie.Value, secureKey.StringValue, out string token)
                ? token
                : null;
        }

        public void Set(string token)
        {
            _httpContext.Response.Cookies.Add(new HttpCookie(CookieName, RijndaelEncryptDecrypt.Encrypt(token, secureKey.StringValue))
            {
                HttpOnly = true
            });
        }
    }
}
