/*
 * Reduces a set of role names to a Base64 MD5 fingerprint that ignores order and duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Pelvazo.Text;

namespace Pelvazo.Olap
{
    public static class CubeSecurityHashesExtensions
    {
        public static string RolesHash(this IEnumerable<string> roles)
        {
            using (var md5Hasher = new MD5CryptoServiceProvider())
            {
                // Roles are deduplicated and then sorted, so {"b","a","a"} and {"a","b"} both hash
                // the same text, "a\b".
                var rolesString = roles.Distinct().OrderBy(r => r).Join("\\");
                var data = md5Hasher.ComputeHash(Encoding.UTF8.GetBytes(rolesString));
                return Convert.ToBase64String(data);
            }
        }
    }
}
