/*
 * Models a member property in the remapping tree, identified by its level unique name plus
 * property name and parented by its level. It tracks two kinds of mapping: explicit ones from
 * SetMemberProperty, and implicit ones from RemapUniqueName, which follow a prefix rename of the
 * level. The _isMappedExplicitly flag keeps a later prefix rename from overriding an explicit
 * choice and lets ClearImplicitMapping drop only implicit mappings. Existence checks and the
 * mapping applied to a schema object use the mapped level and property names.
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
	[DebuggerDisplay("Member Property: {LevelUniqueName} - {MemberPropertyName}")]
	public class MemberPropertyNode : SchemaRemapNode
	{
		private string _levelUniqueName;
		private string _memberPropertyName;
		/// <summary>
		/// A null mapped level name means unmapped; IsMapped tests only this field, not the mapped
		/// property name.
		/// </summary>
		private string _mappedLevelUniqueName;
		private string _mappedMemberPropertyName;
		/// <summary>
		/// True only after SetMemberProperty; reset by ClearMapping.
		/// </summary>
		private bool _isMappedExplicitly;

		public MemberPropertyNode(
			[NotNull] string levelUniqueName,
			[NotNull] string memberPropertyName,
			[CanBeNull] string caption = null,
			[CanBeNull] string description = null,
			SchemaObjectUsages usage = SchemaObjectUsages.None
			)
			: base(caption, description, usage)
		{
			if (levelUniqueName == null) throw new ArgumentNullException(nameof(levelUniqueName));
			if (memberPropertyName == null) throw new ArgumentNullException(nameof(memberPropertyName));
			_levelUniqueName = levelUniqueName;
			_memberPropertyName = memberPropertyName;
		}

		public override string OriginalCaption => base.OriginalCaption ?? _memberPropertyName;

		public override string OriginalDescription
			=> ImportResourceText.Label_MemberProperty_Description.FormatWith(_levelUniqueName, _memberPropertyName, base.OriginalDescription);

		/// <summary>
		/// The level parent carries this node's Usage.
		/// </summary>
		public override SchemaRemapNode CubeParent => new LevelNode(_levelUniqueName, null, usage: Usage);

		public override MissingMemberType NodeType => MissingMemberType.MemberProperty;

		public override bool OriginalExistsInCube(ICubeDefinition cubeDef)
		{
			return ExistsInCube(cubeDef, _levelUniqueName, _memberPropertyName);
		}

		public override bool MappedExistsInCube(ICubeDefinition cubeDef)
		{
			// Each mapped part falls back to its original on its own.
			return ExistsInCube(cubeDef, _mappedLevelUniqueName ?? _levelUniqueName, _mappedMemberPropertyName ?? _memberPropertyName);
		}

		private static bool ExistsInCube(ICubeDefinition cubeDef, string levelUniqueName, string memberPropertyName)
		{
			IPelvazoMemberProperty prop = cubeDef.GetMemberProperty(levelUniqueName, memberPropertyName);
			// A property found under a different level does not count, so the returned property's
			// level must match the one asked for exactly.
			return prop != null && prop.LevelUniqueName == levelUniqueName;
		}

		protected override string ComparisonString => _levelUniqueName + ".Property:" + _memberPropertyName;

		public override bool IsMapped => _mappedLevelUniqueName != null;

		public override IReadOnlyList<SchemaRemapNode> SetMemberProperty(string newLevelUniqueName, string newMemberPropertyName, ICubeDefinition cubeDef)
		{
			_mappedLevelUniqueName = newLevelUniqueName;
			_mappedMemberPropertyName = newMemberPropertyName;
			UpdateMappedCaptionAndDescription(cubeDef.GetMemberProperty(_mappedLevelUniqueName, _mappedMemberPropertyName));
			// Marked explicit so that later RemapUniqueName calls and ClearImplicitMapping leave
			// this mapping alone.
			_isMappedExplicitly = true;
			return this.ToEnumerable();
		}

		public override IReadOnlyList<SchemaRemapNode> RemapUniqueName(string oldUniqueNamePrefix, string newUniqueNamePrefix, string newHierarchy, ICubeDefinition cubeDef)
		{
			// Skips explicit mappings and levels outside the renamed prefix (ordinal match),
			// returning an empty list because nothing changed.
			if (_isMappedExplicitly || !_levelUniqueName.StartsWith(oldUniqueNamePrefix, StringComparison.Ordinal)) return new List<SchemaRemapNode>();
			// Example: old prefix [A], new prefix [B] and level [A].[L] give the mapped level
			// [B].[L]; the property name is carried over unchanged.
			_mappedLevelUniqueName = newUniqueNamePrefix + _levelUniqueName.Substring(oldUniqueNamePrefix.Length);
			_mappedMemberPropertyName = _memberPropertyName;
			UpdateMappedCaptionAndDescription(cubeDef.GetMemberProperty(_mappedLevelUniqueName, _mappedMemberPropertyName));
			return this.ToEnumerable();
		}

		public override IReadOnlyList<SchemaRemapNode> ClearMapping()
		{
			if (!IsMapped) return new List<SchemaRemapNode>();
			_mappedLevelUniqueName = null;
			_mappedMemberPropertyName = null;
			_isMappedExplicitly = false;
			UpdateMappedCaptionAndDescription(null);
			return this.ToEnumerable();
		}

		protected override IReadOnlyList<SchemaRemapNode> ClearImplicitMapping()
		{
			// An implicit mapping, or none, goes through ClearMapping, which returns an empty list
			// when unmapped; an explicit mapping is kept.
			if (!_isMappedExplicitly) return ClearMapping();
			IReadOnlyList<SchemaRemapNode> list = new List<SchemaRemapNode>();
			return list;
		}

		public override bool ApplyMappingTo(Pelvazo.Query.SchemaRemapping.IRemappableSchemaObject schemaObject, ICubeDefinition cubeDef)
		{
			// Passes both original and both mapped names; unmapped nodes short-circuit to false.
			return IsMapped && schemaObject.RemapMemberProperty(_levelUniqueName, _memberPropertyName, _mappedLevelUniqueName, _mappedMemberPropertyName, cubeDef);
		}

		public override bool ApplyRemoveTo(Pelvazo.Query.SchemaRemapping.IRemappableSchemaObject schemaObject)
		{
			return schemaObject.RemoveMemberProperty(_levelUniqueName, _memberPropertyName);
		}

		public override bool Equals(object obj)
			=> obj.IfIs<MemberPropertyNode>(mp => mp._levelUniqueName == _levelUniqueName && mp._memberPropertyName == _memberPropertyName);

		/// <summary>
		/// Matches Equals by combining both original names; mapping state is ignored.
		/// </summary>
		public override int GetHashCode() => _levelUniqueName.GetHashCode() ^ _memberPropertyName.GetHashCode();

		#region Properties for serializing

		[ForXmlSerializationOnly]
		public MemberPropertyNode() { }

		public string LevelUniqueName
		{
			[ForXmlSerializationOnly]
			get { return _levelUniqueName; }
			[ForXmlSerializationOnly]
			set { _levelUniqueName = value; }
		}

		public string MemberPropertyName
		{
			[ForXmlSerializationOnly]
			get { return _memberPropertyName; }
			[ForXmlSerializationOnly]
			set { _memberPropertyName = value; }
		}

		public string MappedLevelUniqueName
		{
			[ForXmlSerializationOnly]
			get { return _mappedLevelUniqueName; }
			[ForXmlSerializationOnly]
			set { _mappedLevelUniqueName = value; }
		}

		public string MappedMemberPropertyName
		{
			[ForXmlSerializationOnly]
			get { return _mappedMemberPropertyName; }
			[ForXmlSerializationOnly]
			set { _mappedMemberPropertyName = value; }
		}

		public bool IsMappedExplicitly
		{
			[ForXmlSerializationOnly]
			get { return _isMappedExplicitly; }
			[ForXmlSerializationOnly]
			set { _isMappedExplicitly = value; }
		}

		#endregion
	}
}
