/*
 * Encrypts and decrypts setting strings with keys from the injected IKeyProvider by wrapping each
 * value in an EncryptedString. Encrypt builds one from plain text and reads EncryptedValue, while
 * Decrypt sets EncryptedValue and reads Value.
 */
using Pelvazo.Cryptography;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R08
{
    public class DataSourceSettingsUpgraderStringEncrypter : IDataSourceSettingsUpgraderStringEncrypter
    {
        private IKeyProvider _keyProvider;

        public DataSourceSettingsUpgraderStringEncrypter(IKeyProvider keyProvider)
        {
            _keyProvider = keyProvider;
        }

        public string Encrypt(string plainText) => new EncryptedString(_keyProvider, plainText).EncryptedValue;

        public string Decrypt(string cipherText) => new EncryptedString(_keyProvider, null) { EncryptedValue = cipherText }.Value;
    }
}
