/*
 * Represents a named set that is defined in the cube and found by its unique name; an optional
 * hierarchy can be added to its inherited dimensionality at construction. The caption comes from
 * the shared schema-part logic. Name and description updates seed empty values from the trimmed
 * unique name, then pass the named set that the cube resolves to shared helpers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GarmeFen.Core.Localization;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Serialization;

namespace Pelvazo.Query.QueryParts
{
	[Serializable]
	[DebuggerDisplay("NamedSet: {UniqueName,nq}")]
   [PreviousTypeName( "Pelvazo.Olap.Query.NamedSet, GarmeFen.Resources" )]
   public class NamedSet : BaseSet, IHasAUniqueName, ISchemaPart
	{
		public string UniqueName { get; set; }

		public NamedSet()
		{
		}

		public NamedSet(string uniqueName)
		{
			UniqueName = uniqueName;
		}

		public NamedSet(string uniqueName, string hierarchy)
			: this( uniqueName )
		{
			// The hierarchy is added to the inherited Dimensionality list, so it becomes part of
			// this set's dimensionality.
			Dimensionality.Add(hierarchy);
		}

		public override T Accept<T>(IQueryPartVisitor<T> visitor)
		{
			return visitor.NamedSet(this);
		}

		public override string Caption
		{
			get { return this.GetSchemaPartCaption(); }
		}

		/// <summary>
		/// Stores the model caption specified by the schema caption configuraiton
		/// and is used to populate the displayed caption. Whereas <see cref="QueryObjectBase.Name"/>
		/// stores the user-specified name.
		/// </summary>
		public LocalizableString CubeObjectCaption { get; set; }

		#region ISchemaPart Members

		public T Accept<T>(ISchemaPartVisitor<T> visitor)
		{
			return visitor.NamedSet(this);
		}

		public override void UpdateName(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
		{
			// The caption is seeded only when empty, so an existing cube caption survives until
			// the lookup below.
			if (CubeObjectCaption.IsNullOrEmpty())
				CubeObjectCaption = new LocalizableString(UniqueNameHelper.TrimToName(UniqueName));
			this.UpdateCaptionFromCubeObject(cubeDef.GetNamedSet(UniqueName));
		}

		public override void UpdateDescription(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
		{
			// The description gets the same trimmed-name fallback as the caption, again only when
			// empty.
			if (Description.IsNullOrEmpty())
				Description = new LocalizableString(UniqueNameHelper.TrimToName(UniqueName));
			this.UpdateDescriptionFromCubeObject(cubeDef.GetNamedSet(UniqueName));
		}

		#endregion
	}
}
