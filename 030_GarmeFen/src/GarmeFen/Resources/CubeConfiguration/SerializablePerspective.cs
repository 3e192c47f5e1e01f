using System;
using System.Collections.Generic;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CubeConfiguration
{
	/// <summary>
	/// <see cref="IPerspective"/> implementation that supports XML Serialization.
	/// </summary>
	[Serializable]
	public class SerializablePerspective : IPerspective
	{
		/// <inheritdoc />
		public Guid Id { get; set; } = Guid.NewGuid();

		/// <summary>
		/// Xml Serializable <see cref="LocalizableString"/>. Default value is an empty
		/// XmlDocument.
		/// </summary>
		public LocalizableString Caption { get; set; } = new LocalizableString();

		/// <inheritdoc />
		public SerializableHashSet<IPelvazoMeasureGroup> MeasureGroups { get; set; } = new SerializableHashSet<IPelvazoMeasureGroup>();

		/// <inheritdoc />
		public SerializableHashSet<IPelvazoMeasure> Measures { get; set; } = new SerializableHashSet<IPelvazoMeasure>();

		/// <inheritdoc />
		public SerializableHashSet<IPelvazoNamedSet> NamedSets { get; set; } = new SerializableHashSet<IPelvazoNamedSet>();

		/// <inheritdoc />
		public SerializableHashSet<IPelvazoDimension> Dimensions { get; set; } = new SerializableHashSet<IPelvazoDimension>();

		/// <inheritdoc />
		public SerializableHashSet<IPelvazoHierarchy> Hierarchies { get; set; } = new SerializableHashSet<IPelvazoHierarchy>();

		/// <summary>
		/// Initializes a new instance of the <see cref="SerializablePerspective"/> class.
		/// </summary>
		/// <remarks>
		/// For XML Serialization.
		/// </remarks>
		public SerializablePerspective()
		{}

		///<summary>
		///Initializes a new instance of the <see cref="SerializablePerspective"/> class.
		///</summary>
		public SerializablePerspective(Guid id) : this()
		{
			// Passing the id keeps a perspective's identity stable; the parameterless constructor
			// makes a fresh Guid each time.
			Id = id;
		}

		/// <summary>
		/// The Hidden views are the same sets as the public properties, not copies, so a change
		/// through either one shows in both.
		/// </summary>
		public ISet<IPelvazoMeasureGroup> HiddenMeasureGroups => MeasureGroups;

		public ISet<IPelvazoMeasure> HiddenMeasures => Measures;

		public ISet<IPelvazoNamedSet> HiddenNamedSets => NamedSets;

		public ISet<IPelvazoDimension> HiddenDimensions => Dimensions;

		public ISet<IPelvazoHierarchy> HiddenHierarchies => Hierarchies;
	}

}
