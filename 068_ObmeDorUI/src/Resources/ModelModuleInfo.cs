using System;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// This class represents the model info that is serialized to and from XML for backup/restore and 
    /// published collection import/export scenarios. It contains basic model settings.
    /// CAUTION! Because this object is serialized to XML and saved in cluttered folder, it has to remain backwards 
    /// compatible. This means you should never delete a property or change a types property. If you do, import
    /// of older XML files will fail. What you can do is add new properties and set them up to use a default
    /// value if no value is present in XML file.
    /// </summary>
    [Serializable]
    public class ModelModuleInfo
    {
        /// <summary>
        /// Needed by the XML serializer; normal code should use the full constructor.
        /// </summary>
        [ForXmlSerializationOnly]
        internal ModelModuleInfo()
        {}

        public ModelModuleInfo(string name, string description, bool dimensionBrowser, bool showInSolutionDeployment)
        {
            Name = name;
            Description = description;
            DimensionBrowser = dimensionBrowser;
            ShowInSolutionDeployment = showInSolutionDeployment;
        }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool DimensionBrowser { get; set; }

        public bool ShowInSolutionDeployment { get; set; }
    }
}
