/*
 * Gives each model object an Id and a neutral caption that falls back to the Id when it is empty.
 */
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.StagingModel
{
    public abstract class ModelObject
    {
        private string _id;
        /// <summary>
        /// XmlSerializer calls this method by naming convention; overrides can return false to
        /// leave Id out of the output.
        /// </summary>
        public virtual bool ShouldSerializeId() => true;
        [XmlAttribute]
        public virtual string Id
        {
            get { return _id; }
            set 
            { 
                _id = value;
            }
        }

        private string _captionNeutral;
        [XmlAttribute]
        public string CaptionNeutral
        {
            get { return _captionNeutral; }
            set 
            { 
                // The comparison uses the Id at the moment of setting. With Id "Sales", setting
                // "Sales" stores null, and DerivedCaptionNeutral still yields "Sales".
                _captionNeutral = IsNewCaptionNeutralSameAsDerived(value) ? null : value; 
            }
        }

        [XmlIgnore]
        public string DerivedCaptionNeutral
        {
            get { return (!string.IsNullOrEmpty(CaptionNeutral)) ? CaptionNeutral : Id; }
        }

        protected bool IsNewCaptionNeutralSameAsDerived(string newValue)
        {
            return newValue == Id;
        }
    }
}
