/*
 * Logical key choice for a staging table: an override flag, duplicate-key handling, and the key
 * strings. Default values, including ReportError, are left out of the XML.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress
{
    public class LogicalKeyInfo
    {
        [XmlAttribute]
        [DefaultValue(false)]
        public bool Overriden { get; set; }

        [XmlAttribute]
        [DefaultValue(DuplicateKeyHandlingMethod.ReportError)]
        public DuplicateKeyHandlingMethod DuplicateKeyHandlingMethod { get; set; }

        public string[] Keys { get; set; }
    }
}
