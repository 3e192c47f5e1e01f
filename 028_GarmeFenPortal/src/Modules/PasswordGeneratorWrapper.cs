/*
 * Exposes password generation as one shared service that delegates every call to a generator built
 * on BouncyCastle's SecureRandom.
 */
namespace GarmeFen.Portal.Modules
{
    using System;
    using Autofac.AttributeExtensions;
    using Org.BouncyCastle.Security;
    using Pelvazo.Cryptography.Bouncy;

    [SingleInstance(As = [typeof(IPasswordGenerator)])]
    public class PasswordGeneratorWrapper : IPasswordGenerator
    {
        /// <summary>
        /// A single SecureRandom is created with the wrapper and reused by every call, because the
        /// container keeps only one instance.
        /// </summary>
        private readonly PasswordGenerator _inner = new PasswordGenerator(new SecureRandom());

        public string GeneratePassword(int length, Func<string, bool> isAcceptable) => this._inner.GeneratePassword(length, isAcceptable);

        public string GeneratePasswordForSqlServer(int length) => this._inner.GeneratePasswordForSqlServer(length);
    }
}
