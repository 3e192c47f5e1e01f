/*
 * Holds the credentials for running warehouse work under another account. The parameterless
 * constructor gives a context that does not impersonate and has an empty user name, while the
 * two-argument constructor turns impersonation on.
 */
using Pelvazo.Cryptography;

namespace ObmeDor.Core.Warehouse
{
    public class ImpersonationContext
    {
        public bool ShouldImpersonate { get; private set; }
        public string UserName { get; private set; }
        public EncryptedString Password { get; private set; }

        public ImpersonationContext()
        {
            this.ShouldImpersonate = false;
            this.UserName = "";
            // The missing password is still wrapped with the shared key provider, so Password is
            // set in both constructors.
            this.Password = new EncryptedString(EncryptionSettingsProvider.KeyProvider, (string)null);
        }

        public ImpersonationContext(string userName, string password)
        {
            this.UserName = userName;
            this.Password = new EncryptedString(EncryptionSettingsProvider.KeyProvider, password);
            this.ShouldImpersonate = true;
        }
    }
}
