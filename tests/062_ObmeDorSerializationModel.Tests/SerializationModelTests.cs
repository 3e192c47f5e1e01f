/*
 * Round-trips credential objects through Json.NET with full type names. It checks that a password
 * is absent from the JSON, reads back in clear under the same key, and stays null when unset. It
 * also checks that reading fails after EncryptionSettingsProvider.KeyProvider is changed. The key
 * provider is a static setting, so it is set before each step that depends on it.
 */
using System;
using Newtonsoft.Json;
using Pelvazo.Cryptography;
using Xunit;

namespace ObmeDor.SerializationModel.Tests
{
    public class SerializationModelTests
    {
        // Resources are stored with the type of every object and list, as the upgraders write them.
        private static readonly JsonSerializerSettings Settings = new() { TypeNameHandling = TypeNameHandling.All };

        /// <summary>
        /// RoundTrip returns the read-back object and hands out the JSON text for inspection.
        /// </summary>
        private static T RoundTrip<T>(T value, out string json)
        {
            json = JsonConvert.SerializeObject(value, Settings);
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        [Fact]
        public void Passwords_are_stored_encrypted_and_read_back_only_with_the_same_key()
        {
            EncryptionSettingsProvider.KeyProvider = new BasicKeyProvider("first key");
            var credentials = new SODataUserCredentials { Password = "s3cret!" };

            var back = RoundTrip(credentials, out var json);

            Assert.DoesNotContain("s3cret!", json);
            Assert.Contains("\"Password\"", json);
            Assert.Equal("s3cret!", back.Password);

            // A connection without a password is written and read as null.
            Assert.Null(RoundTrip(new SAnalysisServicesConnectionInfo { Server = "localhost" }, out _).Password);

            EncryptionSettingsProvider.KeyProvider = new BasicKeyProvider("other key");
            // The same JSON under another key throws; any exception type is accepted.
            Assert.ThrowsAny<Exception>(() => JsonConvert.DeserializeObject<SODataUserCredentials>(json, Settings));
        }
    }
}
