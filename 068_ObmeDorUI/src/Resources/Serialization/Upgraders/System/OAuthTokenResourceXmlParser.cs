/*
 * Turns a token resource's XML into named token sets. The JsonString element is GZip-decompressed
 * and parsed as JSON. Each entry of the Tokens "$values" array becomes a pair of its Key and an
 * AuthorizedTokens built from its Value, and entries whose Value is JSON null are skipped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Autofac.AttributeExtensions;
using Newtonsoft.Json.Linq;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.System
{
    [SingleInstance(As = new[] { typeof(IOAuthTokenResourceXmlParser) })]
    public class OAuthTokenResourceXmlParser : IOAuthTokenResourceXmlParser
    {
        public IEnumerable<KeyValuePair<string, AuthorizedTokens>> OAuthTokensFromResourceXml(
            XElement resourceXml)
        {
            var json = JObject.Parse(resourceXml.Element("JsonString")!.Value
                .GZipDecompressString());
            return TokensFromJsonList(json);
        }
        
        // The JSON is parsed eagerly by the caller above, but entries are converted lazily, so a
        // malformed entry throws only when the result is enumerated.
        private static IEnumerable<KeyValuePair<string, AuthorizedTokens>> TokensFromJsonList(
            JObject resourceData) =>
            resourceData["Tokens"]!.Value<JArray>("$values")
                .Select(t => ( Id: t["Key"]!.Value<string>(), Tokens: OAuthTokens(t["Value"]!) ))
                .Where(t => t.Tokens != null)
                .Select(t => KeyValuePair.Create(t.Id, t.Tokens));

        // Missing AuthenticationId, AuthorizedTime, Tokens or ReceivedTime makes parsing throw.
        // User may be absent or null, giving a null user, and RefreshTokenExpiresInSeconds may be
        // null. Times parse with invariant culture, independent of machine locale.
        private static AuthorizedTokens OAuthTokens(JToken t)
        {
            if (t.Type == JTokenType.Null) return null;
            var authenticatedUser = t["User"]?.Type == JTokenType.Null
                ? null
                : t["User"]?.Value<string>("DisplayName");
            var authenticationId = Guid.Parse(t.Value<string>("AuthenticationId")!);
            var authorizedTime = DateTimeOffset.Parse(t.Value<string>("AuthorizedTime")!,
                CultureInfo.InvariantCulture);
            var tokens = t["Tokens"]!;
            var accessToken = tokens.Value<string>("AccessToken");
            var refreshToken = tokens.Value<string>("RefreshToken");
            var accessTokenExpiresIn = tokens.Value<int>("AccessTokenExpiresInSeconds");
            var refreshTokenExpiresInSeconds = tokens.Value<int?>("RefreshTokenExpiresInSeconds");
            var receivedTime = DateTimeOffset.Parse(tokens.Value<string>("ReceivedTime")!,
                CultureInfo.InvariantCulture);
            return new AuthorizedTokens(authenticatedUser, authenticationId, authorizedTime,
                accessToken, refreshToken, accessTokenExpiresIn, refreshTokenExpiresInSeconds, receivedTime);
        }
    }
}
