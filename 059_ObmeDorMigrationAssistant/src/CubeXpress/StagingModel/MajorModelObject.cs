/*
 * Adds boolean flags shared by major model objects. Each flag is an XML attribute with
 * DefaultValue(false), so only true values are written.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.StagingModel
{
    public abstract class MajorModelObject : ModelObject
    {
        /// <summary>
        /// Virtual, so derived types can override how IsCustom is stored or computed.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        public virtual bool IsCustom { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool BaseCubeRequired { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool ExcludeFromCube { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool IsDenormalized { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool Selected { get; set; }
    }
}
