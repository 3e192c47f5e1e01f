/*
 * Creates and verifies password hashes through one shared hasher whose parameters are fixed at
 * construction.
 */
namespace GarmeFen.Portal.Modules
{
    using Autofac.AttributeExtensions;
    using Pelvazo.Cryptography.Bouncy;

    [SingleInstance(As = [typeof(IPasswordHasher)])]
    public class PasswordHasherWrapper : IPasswordHasher
    {
        /// <summary>
        /// Salt length 32, hash length 20 and 10000 iterations apply to every hash created here.
        /// </summary>
        private readonly PasswordHasher _inner = new PasswordHasher(saltLength: 32, hashLength: 20, iterations: 10000);
        
        public HashInformation Create(string password) => this._inner.Create(password);

        public bool Verify(string password, HashInformation info) => this._inner.Verify(password, info);
    }
}
