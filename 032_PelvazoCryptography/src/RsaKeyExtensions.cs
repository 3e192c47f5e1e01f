/*
 * Loads an RSA key from the RSAKeyValue XML layout. Each Base64 child element is read into
 * RSAParameters, and the result is imported into the given RSA instance, for either a public-only
 * key or a full private key.
 */
using System;
using System.Security.Cryptography;
using System.Xml;

namespace Pelvazo.Cryptography
{
    internal static class RsaKeyExtensions
    {
        public static void ReadFromXmlString(this RSA rsa, string xmlString)
        {
            var parameters = new RSAParameters();

            var xmlDoc = new XmlDocument();
            // With no resolver, the parser does not fetch external resources, such as DTDs or
            // entities, that the input refers to.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xmlString);

            // Only a root element named exactly RSAKeyValue is accepted; any other root throws a
            // plain Exception.
            if (xmlDoc.DocumentElement?.Name.Equals("RSAKeyValue") == true)
            {
                foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes)
                {
                    // Names match case-sensitively and unknown children are skipped. A repeated
                    // element overwrites the earlier value, and an empty element leaves that field
                    // null. If only Modulus and Exponent are present, the result is a public key.
                    switch (node.Name)
                    {
                        case "Modulus": parameters.Modulus = (string.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText)); break;
                        case "Exponent": parameters.Exponent = (string.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText)); break;
                        case "P": parameters.P = (string.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText)); break;
                        case "Q": parameters.Q = (string.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText)); break;
                        case "DP": parameters.DP = (string.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText)); break;
                        case "DQ": parameters.DQ = (string.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText)); break;
                        case "InverseQ": parameters.InverseQ = (string.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText)); break;
                        case "D": parameters.D = (string.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText)); break;
                    }
                }
            }
            else
            {
                throw new Exception("Invalid XML RSA key.");
            }

            rsa.ImportParameters(parameters);
        }
    }
}
