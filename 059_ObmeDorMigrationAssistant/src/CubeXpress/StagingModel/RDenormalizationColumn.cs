/*
 * Holds a named denormalized column and the ordered references to its parent columns. Code appends
 * references through AddParentColumnReference. XML round-trips them through an array property that
 * copies the list out and reloads the same list instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using Pelvazo.Collections;

namespace ObmeDor.MigrationAssistant.CubeXpress.StagingModel
{
    public class RDenormalizationColumn : MajorModelObject
    {
        private readonly IList<ModelObjectReference> _parentColumnReferences = new List<ModelObjectReference>();

        /// <summary>
        /// References to the denormalized columns are a sequence of ModelObject ids in a given "chain".
        /// </summary>
        public IEnumerable<ModelObjectReference> ParentColumnReferences
        {
            get
            {
                return _parentColumnReferences;
            }
        }

        /// <summary>
        /// Each call adds one reference whose path is the given segments in order; calling it with
        /// no arguments adds a reference with an empty path.
        /// </summary>
        public void AddParentColumnReference(params PathItem[] path)
        {
            _parentColumnReferences.Add(new ModelObjectReference { Path = path });
        }
        
        public ModelObjectReference[] SerializableParentColumnReferences
        {
            // Returns a new array on each read, so replacing elements of the array does not change
            // the stored list.
            [ForXmlSerializationOnly]
            get { return _parentColumnReferences.ToArray(); }
            [ForXmlSerializationOnly]
            set { _parentColumnReferences.Init(value); }
        }

        /// <summary>
        /// Serialized under the attribute name Name, not DenormalizedId.
        /// </summary>
        [XmlAttribute(AttributeName = "Name")]
        public string DenormalizedId { get; set; }
    }
}
