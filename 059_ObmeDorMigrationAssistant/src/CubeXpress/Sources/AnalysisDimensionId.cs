/*
 * Identifies an analysis dimension by type and code, both stored as XML attributes.
 * AnalysisDimension uses it as its name fallback.
 */
using System;
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources
{
    public class AnalysisDimensionId
    {
        private AnalysisDimensionType _type;
        private string _code;

        [XmlAttribute]
        public AnalysisDimensionType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        [XmlAttribute]
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }
    }
}
