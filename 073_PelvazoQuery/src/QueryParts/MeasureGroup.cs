/*
 * Represents a whole measure group as a primitive set on the [Measures] dimensionality, keyed by
 * its plain group name. The caption shown to users prefers a user-chosen name, then the cube
 * caption, then the raw group name. Name and description updates seed empty values from the
 * untrimmed group name before they pass the group that the cube resolves to the shared helpers.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Localization;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Serialization;

namespace Pelvazo.Query.QueryParts
{
	[Serializable]
	[PreviousTypeName( "Pelvazo.Olap.Query.MeasureGroup, GarmeFen.Resources" )]
	public class MeasureGroup : BaseSet, ISchemaPart, IPrimitiveSet
	{
		public string MeasureGroupName { get; set; }

		public override bool IsCubeConcept { get { return true; } }

		public override List<string> Dimensionality
		{
			// A fresh list is built on each read, so callers cannot change the stored
			// dimensionality through it.
			get { return new List<string>(1) {"[Measures]"}; }
		}

		public override bool MustExecuteForDimensionality
		{
			get { return false; }
		}

		public MeasureGroup()
		{
		}

		public MeasureGroup(string measureGroupName)
			: this()
		{
			MeasureGroupName = measureGroupName;
		}

		public override T Accept<T>(IQueryPartVisitor<T> visitor)
		{
			return visitor.MeasureGroup( this );
		}

		public override string Caption
		{
			// The fallback order is traced as follows: a Name equal to the untitled label is
			// skipped like an empty one, so with no cube caption the result is MeasureGroupName
			// itself.
			get { return Name.NullIfEmptyOrEquals(QueryPartText.Label_Untitled)?.Value ?? CubeObjectCaption.NullIfEmpty()?.Value ?? MeasureGroupName; }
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
			return visitor.MeasureGroup( this );
		}

		public override void UpdateName(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
		{
			if (CubeObjectCaption.IsNullOrEmpty())
				CubeObjectCaption = new LocalizableString( MeasureGroupName );
			this.UpdateCaptionFromCubeObject(cubeDef.GetMeasureGroup(MeasureGroupName));
		}

		public override void UpdateDescription(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
		{
			if (Description.IsNullOrEmpty())
				Description = new LocalizableString(MeasureGroupName);
			this.UpdateDescriptionFromCubeObject(cubeDef.GetMeasureGroup(MeasureGroupName));
		}

		#endregion

	}
}
