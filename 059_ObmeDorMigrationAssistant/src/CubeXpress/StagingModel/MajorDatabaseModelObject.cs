/*
 * Adds a CreateInCube flag, true by default, to major database objects.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.StagingModel
{
    public abstract class MajorDatabaseModelObject : MajorModelObject
    {
        /// <summary>
        /// Matches DefaultValue(true), so an omitted attribute deserializes as true.
        /// </summary>
        private bool _inCube = true;

        [XmlAttribute("CreateInCube"), DefaultValue(true)]
        public bool InCube
        {
            get { return _inCube; }
            set { _inCube = value; }
        }
    }
}
