/*
 * Copies OAuth token references into a data source resource between V2022P1 and V2022P2. Upgrade
 * collects the AuthenticationId of each token held by the resource's DataSourceOAuthTokensResource
 * children, then rewrites the compressed JSON in the JsonString element so it carries them as an
 * OAuthTokens list of Guids. Downgrade deletes that property again. Both methods return the XML
 * unchanged when JsonString is missing or deserializes to null, and both edit the element in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using ObmeDor.UI.Resources.Serialization.Upgraders.System;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2022P2
{
    public class FromV2022P1SetOAuthTokenReferencesUpgrader : ResourceUpgrade
    {
        /// <summary>
        /// Turns a child tokens resource XML into its token entries, each of which exposes
        /// Value.AuthenticationId.
        /// </summary>
        private readonly IOAuthTokenResourceXmlParser _oAuthTokenResourceXmlParser;

        public FromV2022P1SetOAuthTokenReferencesUpgrader(IOAuthTokenResourceXmlParser oAuthTokenResourceXmlParser)
        {
            _oAuthTokenResourceXmlParser = oAuthTokenResourceXmlParser;
        }

        public override Version FromVersion => DataSourceResourceVersion.V2022P1;

        public override Version ToVersion => DataSourceResourceVersion.V2022P2;

        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            // GetChildResourceXml and its ToList run here, before the JsonString checks, but the
            // filtering and token parsing are deferred until ToList is called on the $values line.
            var tokenReferences = TokenReferences(resourceXml, resourceXmlProvider);

            var jsonStringElement = resourceXml.Element("JsonString");
            if (jsonStringElement == null)
                return new ResourceUpgradeResult(resourceXml);

            var jsonString = jsonStringElement.Value;
            var json = new CompressedJsonObjectSerializer().Deserialize(jsonString);
            if (json == null)
                return new ResourceUpgradeResult(resourceXml);

            // An existing OAuthTokens property is kept, so running this step a second time does
            // not overwrite it.
            if (json.ContainsKey("OAuthTokens"))
                return new ResourceUpgradeResult(resourceXml);

            // The $type/$values pair holds a typed list; with two tokens the result is {$type:...,
            // $values:[id1, id2]}, and with no token children $values is an empty list.
            json["OAuthTokens"] = new Pelvazo.Serialization.JsonObject
            {
                ["$type"] = "System.Collections.Generic.List`1[[System.Guid, mscorlib]], mscorlib",
                ["$values"] = tokenReferences.ToList()
            };
            // Re-serializes the whole object and writes it back into the same element, so the
            // change lands in the caller's XElement.
            var newJsonString = new CompressedJsonObjectSerializer().Serialize(json);
            jsonStringElement.SetValue(newJsonString);

            return new ResourceUpgradeResult(resourceXml);
        }

        private IEnumerable<Guid> TokenReferences(XElement resourceXml, IResourceXmlProvider resourceXmlProvider)
        {
            // The resource id is parsed as a Guid, and Guid.Parse throws if it is not valid;
            // children are matched by local name only, so namespaces do not affect the match.
            return resourceXmlProvider.GetChildResourceXml(Guid.Parse(ResourceXml.ResourceId(resourceXml)), false)
                .ToList()
                .Where(r => r.Name.LocalName == "DataSourceOAuthTokensResource")
                .SelectMany(r => _oAuthTokenResourceXmlParser.OAuthTokensFromResourceXml(r))
                .Select(t => t.Value.AuthenticationId);
        }

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            var jsonStringElement = resourceXml.Element("JsonString");
            if (jsonStringElement == null)
                return new ResourceUpgradeResult(resourceXml);

            var jsonString = jsonStringElement.Value;
            var json = new CompressedJsonObjectSerializer().Deserialize(jsonString);
            if (json == null)
                return new ResourceUpgradeResult(resourceXml);

            // When OAuthTokens is absent there is nothing to strip, so the JSON is not
            // re-serialized.
            if (!json.ContainsKey("OAuthTokens"))
                return new ResourceUpgradeResult(resourceXml);

            json.Remove("OAuthTokens");
            var newJsonString = new CompressedJsonObjectSerializer().Serialize(json);
            jsonStringElement.SetValue(newJsonString);

            return new ResourceUpgradeResult(resourceXml);
        }
    }
}
