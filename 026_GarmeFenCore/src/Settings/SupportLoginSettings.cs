/*
 * Carries an RSA public key string and an issuer for support login.
 */
namespace GarmeFen.Core.Settings
{
    public class SupportLoginSettings
    {
        public string RsaPublicKey { get; set; }

        public string Issuer { get; set; }
    }
}
