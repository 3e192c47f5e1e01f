/*
 * Converts the EvaluationResult element under Artifact from a serialized DateTime to a serialized
 * Instant that keeps the same moment in time. The old element is removed, and a replacement with
 * the same name is appended at the end of Artifact.
 */
using System;
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using Pelvazo.Text.Xml;
using NodaTime;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelProcessArtifactResourceTypeInfo
{
    public static class EvaluationResultTypeUpgrader
    {
        public static void Upgrade(XElement resourceXml)
        {
            // Only the local parameter now points at Artifact; the caller's reference stays on the
            // root element.
            resourceXml = resourceXml.Element("Artifact");
            var configurationTimes = resourceXml.Element("EvaluationResult");
            // ToUniversalTime treats a Local or Unspecified value as local time and leaves a Utc
            // value unchanged. This gives FromDateTimeUtc the Utc kind it expects.
            var datetime = configurationTimes.Deserialize<SerializableUnknownType<DateTime>>().Value
                                   .ToUniversalTime();
            configurationTimes.Remove();
            configurationTimes = new SerializableUnknownType<Instant>(Instant.FromDateTimeUtc(datetime)).Serialize();
            // Setting the name lets readers find the replacement under EvaluationResult again.
            configurationTimes.Name = "EvaluationResult";
            resourceXml.Add(configurationTimes);
        }
    }
}
