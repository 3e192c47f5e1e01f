using System;
using System.Xml.Serialization;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// The solution a model was deployed from: its content key (Id), the deployed version, whether that
    /// version was released (approved), and the solution's display name. Stored with the model's
    /// properties and with the model wizard.
    /// </summary>
    public class SolutionMetadata
    {
        [ForXmlSerializationOnly]
        public SolutionMetadata()
        {
        }

        public SolutionMetadata(string id, Version version, bool solutionReleased, string name)
        {
            Id = id;
            Version = version;
            SolutionReleased = solutionReleased;
            Name = name;
        }

        public string Id { get; set; }

        [XmlIgnore]
        public Version Version { get; set; }

        [XmlElement(nameof(Version))]
        public string SerializedVersion
        {
            [ForXmlSerializationOnly]
            get => Version?.ToString();
            [ForXmlSerializationOnly]
            set => Version = value == null ? null : new Version(value);
        }

        public bool SolutionReleased { get; set; }

        public string Name { get; set; }
    }
}
