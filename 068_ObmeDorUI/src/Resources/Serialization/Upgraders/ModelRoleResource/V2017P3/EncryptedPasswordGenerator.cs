/*
 * Asks the password generator for a password (called with 15), encrypts it with the injected key
 * provider and returns only the encrypted text.
 */
using Pelvazo.Cryptography;
using Pelvazo.Cryptography.Bouncy;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelRoleResource.V2017P3
{
    public class EncryptedPasswordGenerator : IEncryptedPasswordGenerator
    {
        private readonly IKeyProvider keyProvider;
        private readonly IPasswordGenerator passwordGenerator;

        public EncryptedPasswordGenerator(IKeyProvider keyProvider, IPasswordGenerator passwordGenerator)
        {
            this.keyProvider = keyProvider;
            this.passwordGenerator = passwordGenerator;
        }

        public string GenerateEncryptedPassword()
        {
            string sqlUserPassword = passwordGenerator.GeneratePassword(15);
            // The plain password stays local to this method, so callers only ever receive
            // EncryptedValue.
            var encryptedString = new EncryptedString(keyProvider, sqlUserPassword);

            return encryptedString.EncryptedValue;
        }
    }
}
