/*
 * Generates random passwords by drawing each character uniformly from an 87-character set, using
 * the supplied Random or a SecureRandom. Candidates are regenerated until an optional predicate
 * accepts one, and after 1000 rejections the method throws. The SQL Server variant drops '&' and
 * requires three of four character categories. An extension for local users rejects passwords that
 * start with '/'.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Pelvazo.Cryptography.Bouncy
{
    public class PasswordGenerator : IPasswordGenerator
    {
        internal const int DefaultPasswordLength = 32;

        // Ordered list of characters
        private static readonly char[] CharSet =
            "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz!@#$%^&*()_-+=[{]};:>|./?".ToCharArray();

        private static readonly Regex LatinUpper = new Regex("[A-Z]", RegexOptions.Compiled);
        private static readonly Regex LatinLower = new Regex("[a-z]", RegexOptions.Compiled);

        private readonly Random _random;

        public PasswordGenerator(Random random = null)
        {
            // SecureRandom derives from System.Random, so it fits the field; passing a seeded
            // Random gives repeatable output.
            _random = random ?? new Org.BouncyCastle.Security.SecureRandom();
        }

        public string GeneratePassword(int length = DefaultPasswordLength,
            Func<string, bool> isAcceptable = null)
        {
            return GeneratePassword(length, CharSet, isAcceptable);
        }

        public string GeneratePasswordForSqlServer(int length = DefaultPasswordLength)
        {
            if (length > 128) throw new ArgumentOutOfRangeException(nameof(length));

            // A candidate passes when at least three categories appear, for example "aB3" has
            // upper, lower and digit. char.IsPunctuation counts characters such as ! @ # % but not
            // symbols such as + = $ ^ |.
            return GeneratePassword(length, GetSqlServerCharSet(), chars =>
                new[]
                    {
                        LatinUpper.IsMatch(chars),
                        LatinLower.IsMatch(chars),
                        chars.Any(char.IsNumber),
                        chars.Any(char.IsPunctuation),
                    }
                    .Count(c => c) >= 3);
        }

        private string GeneratePassword(int length,
            char[] charSet,
            Func<string, bool> isAcceptable)
        {
            // Each attempt builds a completely new candidate rather than patching the previous
            // one.
            for (var i = 0; i < 1000; i++)
            {
                var result = new string(Enumerable.Range(0, length)
                    .Select(_ => charSet[_random.Next(0, charSet.Length)])
                    .ToArray());

                if(isAcceptable == null || isAcceptable(result))
                    return result;
            }

            // This is reached when a predicate can never pass, for example a length of 2 with the
            // SQL Server rule that needs three categories.
            throw new ArgumentException($"{nameof(isAcceptable)} isn't acceptable", nameof(isAcceptable));
        }

        private static char[] GetSqlServerCharSet()
        {
            return CharSet
                // SQL Server loves to barf when this character is supplied via ODBC connection string.
                // There's some sort of connection string parsing bug here. 
                .Where(c => c != '&')
                .ToArray();
        }
    }

    public static class PasswordGeneratorExtensions
    {
        public static string GeneratePasswordForLocalUser(
            this IPasswordGenerator generator,
            int length = PasswordGenerator.DefaultPasswordLength)
        {
            if (length > 128) throw new ArgumentOutOfRangeException(nameof(length));

            // With PasswordGenerator's 87-character set, a candidate starts with '/' with
            // probability 1/87, so retries are rare.
            return generator.GeneratePassword(length, p => !p.StartsWith("/"));
        }
    }
}
