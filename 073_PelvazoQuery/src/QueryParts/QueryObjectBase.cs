/*
 * Gives every query part a Guid identity, a name and description, and a caption. It also provides
 * default dimensionality and execution flags that subclasses override. Equality and hashing both
 * use only the Guid, so two parts are equal when their Guids match, whatever their types.
 * UpdateName only fills an empty name, while UpdateDescription always resets the description.
 * Subclasses must supply Dimensionality and the visitor dispatch.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GarmeFen.Core.Localization;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Query.QueryParts
{
	[Serializable]
	public abstract class QueryObjectBase : IQueryPart
	{
		/// <summary>
		/// Each new instance gets a fresh Guid, and a stored Guid can replace it through the
		/// setter.
		/// </summary>
		public Guid Guid { get; set; } = Guid.NewGuid();

		#region IQueryPart Members

		public virtual LocalizableString Name { get; set; }

		public virtual LocalizableString Description { get; set; }
		public virtual bool IsRenamable => false;

		public virtual String Caption
		{
			get
			{
				// An empty name gives the untitled label, so the caption shown is never empty.
				return Name.IsNotEmpty()
					? Name.Value
					: QueryPartText.Label_Untitled;
			}
		}

		public abstract List<String> Dimensionality { get; }
		/// <summary>
		/// These defaults return new empty lists on each read, so callers cannot change shared
		/// state through them.
		/// </summary>
		public virtual List<String> DynamicDimensionality { get { return new List<string>(); } }
		public virtual List<String> CurrentMemberDimensionality { get { return new List<string>(); } }

		public bool DimensionalityPercolated { get; set; }
		public virtual bool IsExecutable { get { return true; } }
		/// <summary>
		/// By default the query must run to learn a part's dimensionality; fixed-dimension parts
		/// override this to false.
		/// </summary>
		public virtual bool MustExecuteForDimensionality { get { return true; } }

		public bool? IsValid { get; set; }

		public bool ImplicitlyReferenced { get; set; }

		public bool IsSlicerParameter { get; set; }

		public Guid SlicerUniqueId { get; set; }

		public virtual void UpdateName(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
		{
			// Only an empty name is replaced, so a name the user typed is kept.
			if (Name.IsNullOrEmpty())
				Name = new LocalizableString(new ResxReference(typeof(QueryPartText), nameof(QueryPartText.Label_Untitled)));
		}

		public virtual void UpdateDescription(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
		{
			// Unlike UpdateName, this always replaces the description with an empty one.
			Description = new LocalizableString();
		}

		public virtual bool MissingResources => false;

		#endregion

		public override bool Equals(object obj)
		{
			var other = obj as IQueryPart;

			// Any IQueryPart with the same Guid counts as equal, for example a Member and a
			// Measure that share a Guid.
			return other != null && Guid == other.Guid;
		}

		/// <summary>
		/// Hashes the Guid, matching Equals, so equal parts hash alike in dictionaries and sets.
		/// </summary>
		public override int GetHashCode()
		{
			return Guid.GetHashCode();
		}

		#region ISchemaPart Members

		public virtual bool IsCubeConcept
		{
			get { return false; }
		}

		#endregion

		#region Used for Visitor Pattern Evaluation

		public abstract T Accept<T>(IQueryPartVisitor<T> visitor);

		#endregion

		/// <summary>
		///  Used To add additional ExtendedProperties at runtime without
		///  affecting xml serialization.
		/// </summary>
		[XmlIgnore]
		public IDictionary<String, Object> ExtendedProperties { get; } = new Dictionary<string, object>();
	}
}
