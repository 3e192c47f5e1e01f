/*
 * A named set defined on a cube hierarchy, holding its name, hierarchy, display folder and source,
 * while the unique name, caption and description are passed to the base class. The setters are
 * marked as used only for XML serialization.
 */
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Attributes;

namespace Pelvazo.CubeModel
{
    public class PelvazoNamedSet : PelvazoUniqueNameCubeObject<IPelvazoNamedSet>, IPelvazoNamedSet
    {
        [ForXmlSerializationOnly]
        public PelvazoNamedSet()
        {
        }

        private string _name;
        private string _hierarchy;
        private string _displayFolder;

        /// <summary>
        /// The name is passed to the base as the caption, Name itself is left unassigned, and the
        /// source is set to Analysis Services.
        /// </summary>
        public PelvazoNamedSet(string uniqueName, string hierarchy, string name, string description, string displayFolder) : base(uniqueName, name, description)
        {
            Hierarchy = hierarchy;
            DisplayFolderPath = displayFolder;
            ObjectSource = ObjectSource.AnalysisServices;
        }

        /// <summary>
        /// Here the caption and the name stay separate, and the caller chooses the source.
        /// </summary>
        public PelvazoNamedSet(string uniqueName, string hierarchy, string name, string caption, string description,
                           string displayFolder, ObjectSource objectSource) : base(uniqueName, caption, description)
        {
            Hierarchy = hierarchy;
            Name = name;
            ObjectSource = objectSource;
            DisplayFolderPath = displayFolder;
        }

        public string Name
        {
            get { return _name; }
            [ForXmlSerializationOnly]
            set { _name = value; }
        }

        public string Hierarchy
        {
            get { return _hierarchy; }
            [ForXmlSerializationOnly]
            set { _hierarchy = value; }
        }

        public string DisplayFolderPath
        {
            get { return _displayFolder; }
            [ForXmlSerializationOnly]
            set { _displayFolder = value; }
        }

        ObjectSource _objectSource;
        public ObjectSource ObjectSource
        {
            get { return _objectSource; }
            [ForXmlSerializationOnly]
            set { _objectSource = value; }
        }
    }
}
