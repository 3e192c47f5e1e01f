/*
 * Represents a cube measure as a query part identified by its unique name, and always places it on
 * the [Measures] dimensionality. UpdateName and UpdateDescription first seed an empty caption or
 * description from the trimmed unique name. They then pass the measure that the cube definition
 * finds for that name to shared helpers.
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
	[DebuggerDisplay("Measure: {UniqueName,nq}")]
	[PreviousTypeName("Pelvazo.Olap.Query.Measure, GarmeFen.Resources")]
	public class Measure : SetComponentBase, IColumn, IHasAUniqueName, ISchemaPart
	{
		public string UniqueName { get; set; }

		public override List<string> Dimensionality
		{
			// A new one-element list is built on every read, so adding to the returned list never
			// changes this measure's dimensionality.
			get { return new List<string>(1) {"[Measures]"}; }
		}

		public override bool MustExecuteForDimensionality
		{
			// The dimensionality is fixed, so the query does not need to run to find it.
			get { return false; }
		}

		public Measure()
		{
		}

		public Measure(string uniqueName)
		{
			UniqueName = uniqueName;
		}

		public override T Accept<T>(IQueryPartVisitor<T> visitor)
		{
			return visitor.Measure(this);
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
			return visitor.Measure(this);
		}

		public override void UpdateName(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
		{
			// The fallback is set only when no caption exists yet, so a caption that is already
			// stored is kept.
			if (CubeObjectCaption.IsNullOrEmpty())
				CubeObjectCaption = new LocalizableString(UniqueNameHelper.TrimToName(UniqueName));
			this.UpdateCaptionFromCubeObject(cubeDef.GetMeasure(UniqueName));
		}

		public override void UpdateDescription(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
		{
			if (Description.IsNullOrEmpty())
				Description = new LocalizableString(UniqueNameHelper.TrimToName(UniqueName));
			this.UpdateDescriptionFromCubeObject(cubeDef.GetMeasure(UniqueName));
		}

		public override bool IsInvalidInSubCube(ICubeDefinition cubeDef)
		{
			var measure = cubeDef.GetMeasure(UniqueName);
			// A measure that the cube cannot resolve is not treated as invalid here; only a
			// measure that is found and flagged returns true.
			return measure != null && measure.IsInvalidInSubCube;
		}

		#endregion

	}
}
