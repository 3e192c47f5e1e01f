namespace Pelvazo.Cryptography
{
    /// <summary>
    /// A secret kept as ciphertext (EncryptedValue, encrypted with the key provider's password
    /// key); Value decrypts it on each read. Null plain text stays null ciphertext.
    /// </summary>
    public class EncryptedString
    {
        private readonly IKeyProvider _keyProvider;

        public EncryptedString(IKeyProvider keyProvider)
        {
            _keyProvider = keyProvider;
        }

        public EncryptedString(IKeyProvider keyProvider, string value) : this(keyProvider)
        {
            EncryptedValue = value.Encrypt(keyProvider);
        }

        public string EncryptedValue { get; set; }

        public string Value => EncryptedValue.Decrypt(_keyProvider);
    }
}
