/*
 * Carries the AX version, which XmlSerializer stores as a Version attribute.
 */
using System;
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources.Ax
{
    [Serializable]
    public class AxConnectionInfo
    {
        [XmlAttribute]
        public AxVersion Version { get; set; }
    }
}
