/*
 * Lets an upgrader that works on JSON objects take part in XML resource upgrades. Upgrade and
 * Downgrade look for a JsonString child element of the resource XML and deserialize its text with
 * the serializer. They pass the object to a RecursiveJsonObjectUpgrader built around the same
 * IJObjectUpgrader, then serialize the result and write it back into that element. The XElement is
 * changed in place and returned wrapped in a new ResourceUpgradeResult. The version range comes
 * from the wrapped upgrader.
 */
using System;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using Pelvazo.Serialization;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Base class for resource upgraders that use a JObjectUpgrader for content transformation.
    /// </summary>
    /// <remarks>
    /// Implements the adapter pattern to bridge ResourceUpgrade and IJObjectUpgrader,
    /// allowing JObject-based upgraders to work with the ResourceUpgrade infrastructure
    /// that operates on XML resources.
    /// </remarks>
    public class JObjectUpgraderAdapter : ResourceUpgrade
    {
        /// <summary>
        /// Built once in the constructor from the same upgrader and does the actual object
        /// transformation in both directions.
        /// </summary>
        private readonly RecursiveJsonObjectUpgrader _recursiveJsonUpgrader;
        private readonly IJObjectUpgrader _upgrader;
        private readonly IJsonObjectSerializer _serializer;

        /// <summary>
        /// Uses a new JsonObjectSerializer; derived classes can supply another serializer through
        /// the protected constructor.
        /// </summary>
        public JObjectUpgraderAdapter(IJObjectUpgrader upgrader)
            : this(upgrader, new JsonObjectSerializer())
        {
        }

        protected JObjectUpgraderAdapter(IJObjectUpgrader upgrader, IJsonObjectSerializer serializer)
        {
            _upgrader = upgrader;
            _serializer = serializer;
            _recursiveJsonUpgrader = new RecursiveJsonObjectUpgrader(upgrader);
        }

        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            // A resource without a JsonString element has nothing to transform and comes back
            // untouched, so this step does nothing for it.
            XElement jsonStringElement = resourceXml.Element(XName.Get("JsonString"));
            if (jsonStringElement == null)
            {
                return new ResourceUpgradeResult(resourceXml);
            }
            else
            {
                string json = jsonStringElement.Value;
                string upgraded = Upgrade(json, logger);

                jsonStringElement.SetValue(upgraded);
                return new ResourceUpgradeResult(resourceXml);
            }
        }

        private string Upgrade(string json, IUpgradeMessageLogger logger)
        {
            // When deserialization yields null, the original text is returned as is, so the
            // element keeps its old content.
            JsonObject jObject = _serializer.Deserialize(json);
            if (jObject == null)
            {
                return json;
            }

            _recursiveJsonUpgrader.Upgrade(jObject, logger);

            var upgradedJson = _serializer.Serialize(jObject);
            return upgradedJson;
        }

        /// <summary>
        /// Mirrors Upgrade; exportVersion is accepted but not passed on to the JSON downgrade.
        /// </summary>
        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            XElement jsonStringElement = resourceXml.Element(XName.Get("JsonString"));
            if (jsonStringElement == null)
            {
                return new ResourceUpgradeResult(resourceXml);
            }
            else
            {
                string json = jsonStringElement.Value;
                string upgraded = Downgrade(json, logger);

                jsonStringElement.SetValue(upgraded);
                return new ResourceUpgradeResult(resourceXml);
            }
        }

        private string Downgrade(string json, IUpgradeMessageLogger logger)
        {
            JsonObject jObject = _serializer.Deserialize(json);
            if (jObject == null)
            {
                return json;
            }

            _recursiveJsonUpgrader.Downgrade(jObject, logger);

            var upgradedJson = _serializer.Serialize(jObject);
            return upgradedJson;
        }

        /// <inheritdoc />
        public override Version FromVersion { get { return _upgrader.FromVersion; } }

        /// <inheritdoc />
        public override Version ToVersion { get { return _upgrader.ToVersion; } }
    }
}
