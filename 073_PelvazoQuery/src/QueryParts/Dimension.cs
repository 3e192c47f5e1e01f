/*
 * Represents a cube dimension as a query set component identified by UniqueName. One constructor
 * also adds a hierarchy unique name to the inherited Dimensionality list. Two Accept overloads
 * pass the instance to either a query-part visitor or a schema-part visitor. UpdateName and
 * UpdateDescription first fill an empty caption or description from the trimmed unique name. They
 * then pass whatever GetDimension returns to the matching update helper, so the fallback is in
 * place before the lookup result is applied.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts.ExpressionTemplates;
using Pelvazo.Serialization;


namespace Pelvazo.Query.QueryParts
{
	[Serializable]
	[DebuggerDisplay("Dimension: {UniqueName,nq}")]
	[PreviousTypeName("Pelvazo.Olap.Query.Dimension, GarmeFen.Resources")]
	public class Dimension : SetComponentBase, IHasAUniqueName, ITemplateAugmentable, ISchemaPart
	{
		public Dimension() {}
		public Dimension(string uniqueName) : this() => this.UniqueName = uniqueName;
		public Dimension(string uniqueName, string hierarchyUniqueName) : this(uniqueName) => Dimensionality.Add(hierarchyUniqueName);

		public override T Accept<T>(IQueryPartVisitor<T> visitor) => visitor.Dimension(this);

		public string UniqueName { get; set; }
		public override string Caption => this.GetSchemaPartCaption();
		public LocalizableString CubeObjectCaption { get; set; }

		public T Accept<T>(ISchemaPartVisitor<T> visitor) => visitor.Dimension(this);

		public override bool IsCubeConcept => true;

		public override void UpdateName(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
		{
		    if (CubeObjectCaption.IsNullOrEmpty())
			{
				CubeObjectCaption = new LocalizableString(UniqueNameHelper.TrimToName(UniqueName));
			}
			this.UpdateCaptionFromCubeObject(cubeDef.GetDimension(UniqueName));
		}

		public override void UpdateDescription(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
		{
		    if (Description.IsNullOrEmpty())
			{
				Description = new LocalizableString(UniqueNameHelper.TrimToName(UniqueName));
			}
			this.UpdateDescriptionFromCubeObject(cubeDef.GetDimension(UniqueName));
		}

		public SerializableUnknownTypeList<TypedTemplateInstance> TemplateInstances
		{
			get => _templateInstances;
			// A null assigned during deserialization is replaced by a new empty list, so
			// TemplateInstances is never null after assignment.
			[ForXmlSerializationOnly]
			set => _templateInstances = value ?? new SerializableUnknownTypeList<TypedTemplateInstance>();
		}
		private SerializableUnknownTypeList<TypedTemplateInstance> _templateInstances = new SerializableUnknownTypeList<TypedTemplateInstance>();
	}
}
