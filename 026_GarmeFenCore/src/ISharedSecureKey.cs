using System.Security.Cryptography;
using System.Text;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Core
{
    /// <summary>
    /// The secret all portal instances on one database share (the "SecureKey" system setting): the
    /// key for authentication cookies, JWTs and data protection, which must outlive app pool
    /// recycles and be the same on every server. Reading it reads the database.
    /// </summary>
    public interface ISharedSecureKey
    {
        string StringValue { get; }

        /// <summary>The key as 32 bytes, for symmetric encryption.</summary>
        byte[] BinaryValue { get; }
    }

    [SingleInstance(As = new[] { typeof(ISharedSecureKey) })]
    public class SharedSecureKey : ISharedSecureKey
    {
        private readonly SecureKeySetting _setting;

        public SharedSecureKey(SecureKeySetting setting)
        {
            _setting = setting;
        }

        public string StringValue => _setting.Value;

        public byte[] BinaryValue
        {
            get
            {
                using (var sha = SHA256.Create())
                {
                    return sha.ComputeHash(Encoding.UTF8.GetBytes(StringValue));
                }
            }
        }
    }
}
