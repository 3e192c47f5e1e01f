using GalveDor.Core.ContentModels.V1;
using System;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using Pelvazo.Primitives;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    ///     Model resource properties, which are serialized and stored in a polyform's JSON file.
    /// </summary>
    public class ModelResourceProperties
    {
        /// <summary>
        /// The id of the model
        /// </summary>
        public Guid ModelId { get; set; }

        /// <summary>
        /// Contains data relacted to Solution Update
        /// </summary>
        [XmlIgnore]
        public Maybe<SolutionMetadata> SolutionMetadata { get; set; }

        /// <summary>
        /// Contains data relacted to Solution Update
        /// </summary>
        [CanBeNull]
        [XmlElement("SolutionMetadata")]
        public SolutionMetadata SerializedSolutionMetadata
        {
            [ForXmlSerializationOnly]
            get { return SolutionMetadata.OrNull(); }
            // Null maps to an empty Maybe, so a missing XML element reads back as no metadata.
            [ForXmlSerializationOnly] set { SolutionMetadata = MaybeEx.Maybe(value); }
        }


        /// <summary>
        /// Contains last notified about version
        /// </summary>
        [XmlIgnore]
        public Maybe<Version> LastNotifiedUpdateVersion { get; set; }

        /// <summary>
        /// Contains data relacted to last notified about version
        /// </summary>
        [CanBeNull]
        [XmlElement("LastNotifiedUpdateVersion")]
        public string SerializedLastNotifiedUpdateVersion
        {
            [ForXmlSerializationOnly]
            get { return LastNotifiedUpdateVersion.Select(v => v.ToString()).OrNull(); }
            // A malformed version string makes the Version constructor throw during
            // deserialisation.
            [ForXmlSerializationOnly] set { LastNotifiedUpdateVersion = MaybeEx.Maybe(value, v => new Version(v)); }
        }

        /// <summary>
        ///     Updates the model resource properties from the model state associated with the resource
        /// </summary>
        /// <param name="model">Model state</param>
        public void UpdateFromData(IModelState model)
        {
            // The state id is cast to a Guid, so properties always hold the plain Guid form.
            ModelId = (Guid)model.Id;
        }
    }
}
