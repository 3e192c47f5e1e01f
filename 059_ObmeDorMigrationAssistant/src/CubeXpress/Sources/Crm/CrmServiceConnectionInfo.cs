/*
 * Carries the CRM endpoint version, serialized under the element name Version.
 */
using System;
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources.Crm
{
    public class CrmServiceConnectionInfo
    {
        [XmlElement("Version")]
        public CrmVersion EndpointVersion { get; set; }
    }
}
