/*
 * Analysis dimension with display fallbacks. Name falls back to the Id text when SerializableName
 * is empty, and Label falls back to Name. The XML attributes hold only the stored strings, never
 * the fallbacks.
 */
using System;
using System.Xml.Serialization;
using Pelvazo.Text;

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources
{
    public class AnalysisDimension
    {
        AnalysisDimensionId _id;

        [XmlIgnore]
        public String Name
        {
            get { return !SerializableName.IsNotEmpty() ? Id.ToStringSafe() : SerializableName; }
            set { SerializableName = value; }
        }

        [XmlAttribute("Name")]
        public String SerializableName { get; set; }

        public AnalysisDimensionId Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [XmlIgnore]
        public String Label
        {
            get { return !SerializableLabel.IsNotEmpty() ? Name : SerializableLabel; }
        }

        [XmlAttribute("Label")]
        public String SerializableLabel { get; set; }

        [XmlAttribute]
        public bool Selected { get; set; }
    }
}
