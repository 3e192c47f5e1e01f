using System;
using System.Xml.Serialization;
using Pelvazo.Cryptography;
using Pelvazo.Security;

namespace GarmeFen.Resources.DataSources
{
    /// <summary>
    /// The Windows account an OLAP data source connects as, stored with the data source. The password
    /// is persisted only in its encrypted form (PasswordEncrypted, with EncryptionSettingsProvider's key);
    /// the encrypted text is kept until the password changes, so the data source's ComparisonString
    /// stays the same for the same credentials.
    /// </summary>
    [Serializable]
    public class ImpersonationCredentials : IImpersonationCredentials
    {
        private string _password = string.Empty;
        private string _passwordEncrypted;

        [XmlAttribute]
        public string Domain { get; set; } = string.Empty;

        [XmlAttribute]
        public string UserName { get; set; } = string.Empty;

        [XmlIgnore]
        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                _passwordEncrypted = null;
            }
        }

        [XmlAttribute("Password")]
        public string PasswordEncrypted
        {
            get => _passwordEncrypted ??= _password.Encrypt(EncryptionSettingsProvider.KeyProvider);
            set
            {
                _password = string.IsNullOrEmpty(value) ? string.Empty : value.Decrypt(EncryptionSettingsProvider.KeyProvider);
                _passwordEncrypted = value;
            }
        }

        /// <summary>DOMAIN\user, or the user name alone; never the password.</summary>
        public override string ToString() => DomainUserNameExtensions.DomainUserName(Domain, UserName);
    }
}
