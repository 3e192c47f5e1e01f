/*
 * Contract for generating random passwords, with a default length and an optional predicate that
 * accepts or rejects each candidate.
 */
using System;

namespace Pelvazo.Cryptography.Bouncy
{
    public interface IPasswordGenerator
    {
        string GeneratePassword(int length = PasswordGenerator.DefaultPasswordLength,
            Func<string, bool> isAcceptable = null);

        string GeneratePasswordForSqlServer(int length = PasswordGenerator.DefaultPasswordLength);
    }
}
