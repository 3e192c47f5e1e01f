using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using FSharp.Data.Runtime;
using FSharp.Data.Runtime.BaseTypes;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace ObmeDor.Tableau.Vizportal
{
    public static partial class Auth
    {
        /// <summary>
        /// Encrypts the password with the server's RSA public key (modulus and exponent in hex),
        /// PKCS#1 v1.5 padding, and returns the cipher text in lower-case hex.
        /// </summary>
        public static string encryptPassword(string modulus, string exponent, string password)
        {
            var parameters = new RSAParameters
            {
                Modulus = Extensions.bigint.toBigEndian(BigInteger.Parse("0" + modulus, NumberStyles.HexNumber)),
                Exponent = Extensions.bigint.toBigEndian(BigInteger.Parse("0" + exponent, NumberStyles.HexNumber))
            };
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportParameters(parameters);
                var cipher = rsa.Encrypt(Encoding.UTF8.GetBytes(password), false);
                return string.Concat(cipher.Select(b => b.ToString("x2")));
            }
        }

        internal sealed partial class LoginResponseHandler
        {
            /// <summary>
            /// A reply carrying errors (wrong user name or password) fails the login; otherwise
            /// the login must have left an XSRF token cookie for the later calls.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(string response)
            {
                IJsonDocument document;
                try
                {
                    document = JsonDocument.Create(new StringReader(response));
                }
                catch (Exception)
                {
                    throw new TableauUnexpectedResponseFromServerException();
                }
                var result = JsonRuntime.TryGetPropertyPacked(document, "result");
                if (JsonRuntime.TryGetPropertyUnpacked(document, "errors") != null
                    || (result != null && JsonRuntime.TryGetPropertyUnpacked(result.Value, "errors") != null))
                {
                    throw new UsernamePasswordSiteInvalid();
                }
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new EnsureXsrfToken(cookieContainer, connectionInfo));
            }
        }
    }
}
