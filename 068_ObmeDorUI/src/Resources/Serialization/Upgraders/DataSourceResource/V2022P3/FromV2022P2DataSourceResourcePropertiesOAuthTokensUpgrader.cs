/*
 * Mirrors the OAuthTokens list from the data source JSON into the DataSourceResourceProperties
 * extended properties XML when moving from V2022P2 to V2022P3. Upgrade reads the Guid strings from
 * OAuthTokens.$values, serializes them with XmlSerializer as a List<Guid>, renames the root
 * element and appends it. Downgrade removes that element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2022P3
{
    public class FromV2022P2DataSourceResourcePropertiesOAuthTokensUpgrader : IResourcePropertiesUpgrader
    {
        public Version FromVersion => DataSourceResourceVersion.V2022P2;
        public Version ToVersion => DataSourceResourceVersion.V2022P3;

        public void Upgrade(XElement extendedProperties, Pelvazo.Serialization.JsonObject json)
        {
            // Skips the step when there is no JSON or when the element already exists, so repeated
            // runs leave a single OAuthTokens element.
            if (json == null || extendedProperties.Element("OAuthTokens") != null)
                return;
            
            // Each $values entry is read as a string and parsed, and a malformed Guid makes
            // Guid.Parse throw.
            var authenticationIds = json.ValueAs<Pelvazo.Serialization.JsonObject>("OAuthTokens")
                .ValueAs<Pelvazo.Serialization.JsonArray>("$values").Values<string>().Select(Guid.Parse).ToList();

            var doc = new XDocument();
            using (var writer = doc.CreateWriter())
            {
                var ns = new XmlSerializerNamespaces();
                // Mapping an empty prefix to an empty namespace stops XmlSerializer from writing
                // its default xsi and xsd declarations.
                ns.Add("", "");

                var serializer = new XmlSerializer(typeof (List<Guid>));
                serializer.Serialize(writer, authenticationIds, ns);
            }

            // XmlSerializer names the root ArrayOfGuid, so renaming it gives output such as
            // <OAuthTokens><guid>…</guid></OAuthTokens>.
            doc.Root.Name = "OAuthTokens";
            extendedProperties.Add(doc.Root);
        }

        public void Downgrade(XElement extendedProperties, Pelvazo.Serialization.JsonObject json)
        {
            extendedProperties.Element("OAuthTokens")?.Remove();
        }

        public string ResourceTypePropertiesName => "DataSourceResourceProperties";
    }
}
