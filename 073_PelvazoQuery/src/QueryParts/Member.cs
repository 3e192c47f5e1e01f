/*
 * Represents one cube member, found by unique name, as a set component that can also carry
 * template instances. Its hierarchy is whatever single entry the inherited dimensionality list
 * holds, and the two-argument constructor adds that entry. Caption and description updates seed
 * from the trimmed unique name, then pass the member that the cube resolves to shared helpers.
 * Calculated members are reported invalid in a sub-cube.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Serialization;

namespace Pelvazo.Query.QueryParts
{
	[Serializable]
	[DebuggerDisplay("Member: {UniqueName,nq}")]
	[PreviousTypeName("Pelvazo.Olap.Query.Member, GarmeFen.Resources")]
	public class Member : SetComponentBase, ITemplateAugmentable, IMember, IHasAUniqueName, ISchemaPart
	{
		public string UniqueName { get; set; }

		public override bool IsCubeConcept { get { return true; } }

		public SerializableUnknownTypeList<TypedTemplateInstance> TemplateInstances
		{
			get { return _templateInstances; }
			// A null value from deserialization becomes an empty list, so TemplateInstances is
			// never null.
			[ForXmlSerializationOnly]
			set { _templateInstances = value ?? new SerializableUnknownTypeList<TypedTemplateInstance>(); }
		}

		/// <summary>
		/// Starts as an empty list, so new members need no setup before templates are added.
		/// </summary>
		private SerializableUnknownTypeList<TypedTemplateInstance> _templateInstances = new SerializableUnknownTypeList<TypedTemplateInstance>();

		public Member()
		{
		}

		public Member(String uniqueName)
			: this()
		{
			UniqueName = uniqueName;
		}

		public Member(string uniqueName, string hierarchy)
			: this(uniqueName)
		{
			// This adds to the inherited Dimensionality list, and Hierarchy later reads the entry
			// back.
			Dimensionality.Add(hierarchy);
		}

		public override T Accept<T>(IQueryPartVisitor<T> visitor)
		{
			return visitor.Member(this);
		}

		public override string Caption
		{
			get
			{
				return this.GetSchemaPartCaption();
			}
		}

		/// <summary>
		/// Stores the model caption specified by the schema caption configuraiton
		/// and is used to populate the displayed caption. Whereas <see cref="QueryObjectBase.Name"/>
		/// stores the user-specified name.
		/// </summary>
		public LocalizableString CubeObjectCaption { get; set; }

		public String Hierarchy
		{
			// SingleOrDefault gives null when no hierarchy is set and throws when more than one
			// entry is present.
			get { return Dimensionality.SingleOrDefault(); }
		}

		#region ISchemaPart Members

		public T Accept<T>(ISchemaPartVisitor<T> visitor)
		{
			return visitor.Member( this );
		}

		public override void UpdateName(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
		{
			// The caption is seeded only when empty, so a stored cube caption is not replaced
			// before the cube lookup.
			if (CubeObjectCaption.IsNullOrEmpty()) 
				CubeObjectCaption = new LocalizableString(UniqueNameHelper.TrimToName(UniqueName));
			this.UpdateCaptionFromCubeObject(cubeDef.GetMember(UniqueName));
		}


		public override void UpdateDescription(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
		{
			if (Description.IsNullOrEmpty()) 
				Description = new LocalizableString(UniqueNameHelper.TrimToName(UniqueName));
			this.UpdateDescriptionFromCubeObject(cubeDef.GetMember(UniqueName));
		}

		public override bool IsInvalidInSubCube(ICubeDefinition cubeDef)
		{
			var member = cubeDef.GetMember(UniqueName);
			// Only a member that the cube finds and marks as calculated is invalid; an unresolved
			// member is not.
			return member != null && member.IsCalculated;
		}
		

		#endregion

	}
}
