using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.QueryParts.NamedSets;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace Pelvazo.Query.QueryParts
{
	[Serializable]
	[DebuggerDisplay("{Members.Count} members")]
	[PreviousTypeName("Pelvazo.Olap.Query.MemberSet, GarmeFen.Resources")]
	public class MemberSet : BaseSet, IReferenceableSet, IPrimitiveSet
	{
		private SerializableUnknownTypeList<ISetComponent> _members = new SerializableUnknownTypeList<ISetComponent>();
		public SerializableUnknownTypeList<ISetComponent> Members
		{
			get { return _members; }
			[Attributes.ForXmlSerializationOnly]
			set { _members = value ?? new SerializableUnknownTypeList<ISetComponent>(); }
		}

		/// <summary>
		/// The first member decides the dimensionality of the whole set; an empty set has none.
		/// </summary>
		public override List<string> Dimensionality
		{
			get { return Members.Any() ? Members.First().Dimensionality : new List<String>(); }
		}

		public override bool MustExecuteForDimensionality
		{
			get { return false; }
		}

		public MemberSet()
		{
		}

		public MemberSet(params ISetComponent[] setComponents)
		{
			Members.AddRange(setComponents);
		}

		public MemberSet(IEnumerable<ISetComponent> members)
		{
			Members.AddRange(members);
		}

		public override T Accept<T>(IQueryPartVisitor<T> visitor)
		{
			return visitor.MemberSet(this);
		}

		public override bool IsRenamable
		{
			get { return false; }
		}

		/// <summary>
		/// An empty set has no first member and is named like a set of plain members.
		/// </summary>
		public override void UpdateName(CubeModel.ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
		{
			if( Name.IsNullOrEmpty() ) {
				// Default untitled label; later branches only replace its value when a better
				// caption is found.
				Name = new LocalizableString(new ResxReference(typeof(QueryPartText), nameof(QueryPartText.Label_Untitled)));
			}

			// Derive name from the level unique name to ensure MemberProperty sets have a translatable name.
			if(Members.FirstOrDefault() is MemberProperty memberProperty) {
				var level = cubeDef.GetLevel( memberProperty.LevelUniqueName );
				if (level != null)
					Name.Value = QueryPartText.Label_MemberPropertiesTab.FormatWith(level.Caption);
			}
			else {
				// If the caption can't be determined locally give a chance for the query part container
				// which might have more info
				var captionFromSource = QueryPart.GetHierarchyCaption( this, cubeDef );
				// If no caption is found, the untitled default stays.
				if( captionFromSource != null ) {
					Name.Value = captionFromSource;
				}
			}
		}
	}
}
