/*
 * Models a measure group in the remapping tree, keyed by its plain name rather than a unique name,
 * and always parented by the measures hierarchy. A mapping is a single replacement group name.
 * SetMeasureGroup stores it and refreshes the mapped caption and description from the cube, and
 * ClearMapping undoes it. ApplyMappingTo or ApplyRemoveTo push the mapping or a removal onto a
 * remappable schema object. Cube lookups use the mapped name when present, else the original.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Pelvazo.Attributes;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.MissingMembers
{
	[Serializable]
	[DebuggerDisplay("Measure Group: {MeasureGroupName}")]
	public class MeasureGroupNode : SchemaRemapNode
	{
		private string _measureGroupName;
		/// <summary>
		/// Null means unmapped; IsMapped tests only this field.
		/// </summary>
		private string _mappedMeasureGroupName;

		public MeasureGroupNode(
			[NotNull] string measureGroupName,
			[CanBeNull] string caption = null,
			[CanBeNull] string description = null,
			SchemaObjectUsages usage = SchemaObjectUsages.None
			)
			: base(caption, description, usage)
		{
			if (measureGroupName == null) throw new ArgumentNullException(nameof(measureGroupName));
			_measureGroupName = measureGroupName;
		}

		public override string OriginalCaption => base.OriginalCaption ?? _measureGroupName;

		public override string OriginalDescription
			=> ImportResourceText.Label_MeasureGroup_Description.FormatWith(_measureGroupName, base.OriginalDescription);

		public override SchemaRemapNode CubeParent => new MeasuresHierarchyNode();

		public override MissingMemberType NodeType => MissingMemberType.MeasureGroup;

		public override bool OriginalExistsInCube(ICubeDefinition cubeDef)
		{
			return ExistsInCube(cubeDef, _measureGroupName);
		}

		public override bool MappedExistsInCube(ICubeDefinition cubeDef)
		{
			return ExistsInCube(cubeDef, _mappedMeasureGroupName ?? _measureGroupName);
		}

		private static bool ExistsInCube(ICubeDefinition cubeDef, string measureGroupName)
		{
			return cubeDef.GetMeasureGroup(measureGroupName) != null;
		}

		protected override string ComparisonString => "[Measures]." + _measureGroupName;

		public override bool IsMapped => _mappedMeasureGroupName != null;

		public override IReadOnlyList<SchemaRemapNode> SetMeasureGroup(string newMeasureGroupName, ICubeDefinition cubeDef)
		{
			_mappedMeasureGroupName = newMeasureGroupName;
			// The lookup may return null for an unknown group, as ExistsInCube's null check
			// allows, and that null is passed on to the caption update.
			UpdateMappedCaptionAndDescription(cubeDef.GetMeasureGroup(newMeasureGroupName));
			return this.ToEnumerable();
		}

		public override IReadOnlyList<SchemaRemapNode> ClearMapping()
		{
			// When there is nothing to clear, an empty list is returned, so callers get only the
			// nodes whose state changed.
			if (!IsMapped) return new List<SchemaRemapNode>();
			_mappedMeasureGroupName = null;
			UpdateMappedCaptionAndDescription(null);
			return this.ToEnumerable();
		}

		protected override IReadOnlyList<SchemaRemapNode> ClearImplicitMapping()
		{
			// No implicit mapping is tracked for a measure group, so this returns an empty list
			// and leaves any SetMeasureGroup mapping in place.
			return new List<SchemaRemapNode>();
		}

		public override bool ApplyMappingTo(Pelvazo.Query.SchemaRemapping.IRemappableSchemaObject schemaObject, ICubeDefinition cubeDef)
		{
			// Short-circuits, so an unmapped node never calls RemapMeasureGroup and reports false.
			return IsMapped && schemaObject.RemapMeasureGroup(_measureGroupName, _mappedMeasureGroupName, cubeDef);
		}

		public override bool ApplyRemoveTo(Pelvazo.Query.SchemaRemapping.IRemappableSchemaObject schemaObject)
		{
			return schemaObject.RemoveMeasureGroup(_measureGroupName);
		}

		/// <summary>
		/// Equality and hash use only the original group name; mapping state is ignored.
		/// </summary>
		public override bool Equals(object obj) => obj.IfIs<MeasureGroupNode>(mg => mg._measureGroupName == _measureGroupName);
		public override int GetHashCode() => _measureGroupName.GetHashCode();

		#region Properties for serializing

		[ForXmlSerializationOnly]
		public MeasureGroupNode() { }

		public string MeasureGroupName
		{
			[ForXmlSerializationOnly]
			get { return _measureGroupName; }
			[ForXmlSerializationOnly]
			set { _measureGroupName = value; }
		}

		public string MappedMeasureGroupName
		{
			[ForXmlSerializationOnly]
			get { return _mappedMeasureGroupName; }
			[ForXmlSerializationOnly]
			set { _mappedMeasureGroupName = value; }
		}

		#endregion
	}
}
