/*
 * Represents one import as a resource. The uploaded package bytes are kept in Data, which is left
 * out of XML, while the reference list, last visited step and mapping sets are serialized.
 * References joins the imported references with the upgrade report reference, and that combined
 * sequence feeds both PopulateCubeMappings and GetRequiredResourceReferences. The cube and model
 * server mapping sets stay null until PopulateCubeMappings runs or deserialization fills them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.MissingMembers;
using Pelvazo.Collections;

namespace GarmeFen.Resources.ImportExport
{
	[Serializable]
	[ResourceTypeInfo(typeof(ImportTypeInfo))]
	public class Import : Resource
	{
		public static readonly string ImportTypeName = "Import";
		private SerializableUnknownTypeList<IResourceReference> _references = new SerializableUnknownTypeList<IResourceReference>();
		private CubeMappingSet _cubeMappingSet;
		private ModelServerMappingSet _modelServerMappingSet;
		private SchemaRemapForest _schemaRemapForest = new SchemaRemapForest();

		[ForXmlSerializationOnly]
		public Import()
		{
		}

		public Import(Resource destination, byte[] data) : this()
		{
			Parent = destination;
			Data = data;
		}

		public IEnumerable<IResourceReference> References
		{
			get
			{				
				// Imported references come first, followed by whatever
				// UpgradeReportReference.Maybe() yields.
				return ImportReferences.Concat<IResourceReference>(UpgradeReportReference.Maybe());
			}
		}

		[XmlElement("References")]
		public SerializableUnknownTypeList<IResourceReference> ImportReferences
		{
			get { return _references; }
			[ForXmlSerializationOnly] set { _references = value; }
		}

		public ResourceReference<Resource> UpgradeReportReference { get; set; }

		[XmlIgnore]
		public byte[] Data { get; private set; }

		public int LastVisitedStep { get; set; }

		public CubeMappingSet CubeMappingSet
		{
			get { return _cubeMappingSet; }
			[ForXmlSerializationOnly]
			set { _cubeMappingSet = value; }
		}

		public ModelServerMappingSet ModelServerMappings
		{
			get { return _modelServerMappingSet; }
			[ForXmlSerializationOnly]
			set { _modelServerMappingSet = value; }
		}

		public SchemaRemapForest SchemaRemapForest
		{
			get { return _schemaRemapForest; }
			[ForXmlSerializationOnly]
			set { _schemaRemapForest = value; }
		}

		public void PopulateCubeMappings(IImportCubeMappingSetFactory cubeMappingSetFactory,
			IModelServerMappingSetFactory modelServerMappingSetFactory)
		{
			// Both factories read the same combined References, and calling this again replaces
			// both sets.
			CubeMappingSet = cubeMappingSetFactory.Create(References);
			ModelServerMappings = modelServerMappingSetFactory.Create(References);
		}

		public override Resource Clone()
		{
			var clone = (Import)base.Clone();
			// The clone shares the same byte array rather than a copy of it.
			clone.Data = Data;
			return clone;
		}

		public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences()
		{
			// Materialized as an array, so the upgrade report reference is required alongside the
			// imported ones.
			return References.ToArray();
		}
	}
}
