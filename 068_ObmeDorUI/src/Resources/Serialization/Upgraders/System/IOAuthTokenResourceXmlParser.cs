/*
 * Extracts OAuth tokens from a resource's XML as pairs of a string key and AuthorizedTokens.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.System
{
    public interface IOAuthTokenResourceXmlParser
    {
        IEnumerable<KeyValuePair<string, AuthorizedTokens>> OAuthTokensFromResourceXml(XElement resourceXml);
    }
}
