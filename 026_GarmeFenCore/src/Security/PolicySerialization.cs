/*
 * Copies and converts Policy objects through XML, using one shared generic serializer. Serialize
 * writes a policy into a fresh XDocument and returns its root element, and Deserialize reads an
 * element back. Both clone methods are a round trip through these two, so a copy holds only what
 * the serializer writes.
 */
using System;
using System.Xml.Linq;
using System.Xml.Serialization;
using Pelvazo.Logging;
using Pelvazo.Reflection;
using Pelvazo.Serialization;

namespace GarmeFen.Core.Security
{
    public static class PolicySerialization
    {
        public static Policy Clone(this Policy policy)
        {
            return Deserialize(Serialize(policy));
        }

        public static Policy CloneAndReplaceGuid(this Policy policy)
        {
            Policy newPolicy = Deserialize(Serialize(policy));
            // The round trip keeps the old Id, so it is overwritten with a new Guid.
            newPolicy.Id = Guid.NewGuid();

            return newPolicy;
        }

        public static Policy Deserialize(XElement policyXml)
        {
            return _serializer.Deserialize(policyXml.CreateReader());
        }

        public static XElement Serialize(this Policy policy)
        {
            XDocument policyElementDocument = new XDocument();
            var namespaces = new XmlSerializerNamespaces();
            // The empty prefix makes this namespace the default one, so elements are written
            // without a prefix.
            namespaces.Add("", "urn:Schemas-Pelvazo-BI-Policy");

            using(var writer = policyElementDocument.CreateWriter())
            {
                _serializer.Serialize(writer, policy, namespaces);
            }

            return policyElementDocument.Root;
        }

        private static readonly GenericXmlSerializer<Policy> _serializer = new GenericXmlSerializer<Policy>();
    }
}
