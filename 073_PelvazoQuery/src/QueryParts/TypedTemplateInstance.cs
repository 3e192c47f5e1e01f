/*
 * Wraps an ExpressionTemplateInstance as a query part, forwarding field reads and writes to it and
 * adding naming, validation and dimensionality on top. The name defaults to the template's
 * abbreviated or full name, and renaming re-labels the formula members held in the fields.
 * UnqualifiedFields, built with GetIsFieldUnpopulated, decides IsFullyQualified, IsExecutable and
 * the errors raised by EnsureValid. Dimensionality is taken from the query part held in the
 * template's dimension field, falling back to the secondary dimension field, when the
 * derived-dimensionality switch is on.
 */
namespace Pelvazo.Query.QueryParts
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Serialization;
	using Pelvazo.Attributes;
	using GarmeFen.Core;
	using GarmeFen.Core.Localization;
	using GarmeFen.Core.Resources;
	using Pelvazo.Collections;
	using Pelvazo.Collections.Trees;
	using Pelvazo.Exceptions;
	using Pelvazo.Query.CubeModel;
	using Pelvazo.Query.QueryParts.TemplateInstances;
	using Pelvazo.Serialization;
	using Pelvazo.Text;
	using Pelvazo.Utilities;

	[Serializable]
	public class TypedTemplateInstance : QueryObjectBase, IResourceReferenceQueryPart
	{
		private ExpressionTemplateInstance _templateInstance;

		[XmlIgnore]
		public ExpressionTemplateInstance TemplateInstance => this._templateInstance;

		/// <summary>
		/// Serialization reads and writes the same wrapped instance that TemplateInstance exposes.
		/// </summary>
		public SerializableUnknownType<ExpressionTemplateInstance> SerializableTemplateInstance { [ForXmlSerializationOnly] get => new SerializableUnknownType<ExpressionTemplateInstance>(this._templateInstance); [ForXmlSerializationOnly] set => this._templateInstance = value.Value; }

		public override LocalizableString Name
		{
			get
			{
				// An empty name is replaced by the template's name on first read.
				if (base.Name.IsNullOrEmpty())
				{
					this.ResetName();
				}

				return base.Name;
			}

			set
			{
				// Assigning an empty name causes the read on the next statement to reset it, so
				// the instance ends up with the template's name.
				base.Name = value;

				if (this.TemplateInstance == null)
				{
					return;
				}

				// Each formula member held in a field gets a container name made from the instance
				// name and that field's name.
				foreach (var kvp in this.TemplateInstance.Fields)
				{
					if (this.TemplateInstance.GetInstanceValue(kvp.Key) is FormulaMember f)
					{
						f.TemplateFieldContainerName = new LocalizableString(TemplateInstanceText.ReferenceableTemplateFormula.FormatWith(
							this.Name,
							kvp.Value.Name));
					}
				}
			}
		}

		public override void UpdateDescription(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
		{
			if (this.Description.IsNullOrEmpty())
			{
				this.Description = new LocalizableString();
			}
		}

		/// <summary>
		/// Without the switch, or when nothing can be inherited, the locally held list is returned.
		/// </summary>
		public override List<string> Dimensionality => (CoreSwitch.DerivedFunctionDimensionality.Enabled ? this.InheritedDimensionality()?.ToArray() : null) is { } d ? QueryPart.ResolvedDimensionality(d) : this._manualDimensionality;

		public override List<string> DynamicDimensionality => (CoreSwitch.DerivedFunctionDimensionality.Enabled ? this.InheritedDimensionality()?.ToArray() : null) is { } d ? QueryPart.DynamicDimensionality(d) : this._dynamicDimensionality;

		/// <summary>
		/// A reference template can never run, and neither can an instance with a required field
		/// left empty.
		/// </summary>
		public override bool IsExecutable => !this.TemplateInstance.IsReferenceTemplate && this.IsFullyQualified();

		/// <summary>
		/// Execution is needed to learn the dimensionality in exactly the cases where the
		/// properties above cannot derive it.
		/// </summary>
		public override bool MustExecuteForDimensionality => !CoreSwitch.DerivedFunctionDimensionality.Enabled || this.InheritedDimensionality() == null;

		public override bool IsRenamable => true;

		public SerializableUnknownTypeList<TypedTemplateInstance> TemplateInstances
		{
			get => this._templateInstances;

			[ForXmlSerializationOnly] set => this._templateInstances = value ?? new SerializableUnknownTypeList<TypedTemplateInstance>();
		}

		[XmlIgnore]
		public IDictionary<string, ExpressionTemplateField> Fields => this._templateInstance.Fields;

		private readonly List<string> _manualDimensionality = [];

		private readonly List<string> _dynamicDimensionality = [];

		private SerializableUnknownTypeList<TypedTemplateInstance> _templateInstances = [];

		public TypedTemplateInstance SetInstanceValue(string key, object value)
		{
			this._templateInstance.SetInstanceValue(key, value);
			return this;
		}

		[CanBeNull]
		public object GetInstanceValue(string key) => this._templateInstance.GetInstanceValue(key);

		public object DefaultFieldInstanceValue => this.TemplateInstance.DefaultField == null ? null : this.GetInstanceValue(this.TemplateInstance.DefaultField);

		public FieldType DefaultFieldType => this.TemplateInstance.DefaultFieldType;

		public LocalizableString DefaultFieldName => this.TemplateInstance.TemplateResource.ResourceForRead.DefaultFieldName;

		public void ClearInstanceValue(string key)
		{
			this._templateInstance.ClearInstanceValue(key);
		}

		public FieldType GetFieldType(string key) => this._templateInstance.GetFieldType(key);

		public ExpressionTemplateField GetFieldOrClosestMatch(string fieldKey)
		{
			// Tries the exact key first, then the first field whose key starts the given one;
			// generated keys such as "Count2" resolve to the "Count" field.
			return this.Fields.GetOrDefault(fieldKey) ?? this.Fields.FirstOrDefault(f => fieldKey.StartsWith(f.Key, StringComparison.Ordinal)).Value;
		}

		// This is needed to get around the hierarchical member mapping. The TemplateInstanceId property is a link from the ResourceTemplateField to the template instance in question.
		// This sets the TemplateInstanceId property for these fields to the right Guid
		public IEnumerable<KeyValuePair<string, ResourceTemplateField>> ResourceTemplateFields
		{
			get
			{
				_templateInstance.ResourceTemplateFields.ForEach(f => { f.Value.TemplateInstanceId = Guid; });
				return this._templateInstance.ResourceTemplateFields;
			}
		}

		public void SetTemplateFieldValue(string key, ResourceTemplateField value)
		{
			this._templateInstance.SetTemplateFieldValue(key, value);
		}

		public void ClearTemplateField(string key)
		{
			this._templateInstance.ClearTemplateField(key);
		}

		public bool HasTemplateField(string key)
		{
			return this._templateInstance.HasTemplateField(key);
		}

		public ResourceReference<ExpressionTemplate> TemplateResourceReference => this._templateInstance.TemplateResource;

		[CanBeNull]
		public ExpressionTemplate TemplateResource => this._templateInstance?.TemplateResource?.ResourceForRead;

		/// <summary>
		/// True when there is no wrapped instance, no template reference, or a reference that
		/// cannot be used.
		/// </summary>
		public override bool MissingResources => this.TemplateInstance == null || this.TemplateInstance.TemplateResource == null || !this.TemplateInstance.TemplateResource.IsUsable;

		public void EnsureValid(bool ignoreDefaultField)
		{
			// With no template reference there is nothing to check, so it returns without error.
			if (this.TemplateInstance?.TemplateResource == null)
			{
				return;
			}

			if (!this.TemplateInstance.TemplateResource.ResourceExists)
			{
				throw new QueryPartDiagnosisException(this.Guid, "Couldn't find template resource '" + this.TemplateInstance.TemplateResource.Name?.DefaultCultureValue + "'",
				TemplateInstanceText.Error_ExpressionTemplateResourceNotFound.FormatWith(this.Name.Value), QueryText.Error_Query);
			}

			if (this.HasUnpopulatedRequiredFields(ignoreDefaultField))
			{
				// The two system mapping templates report a missing mapping instead of an empty
				// field.
				if (QueryPart.IsSystemTemplate(this, SystemResources.MappingCalculation) || QueryPart.IsSystemTemplate(this, SystemResources.MemberMapping))
				{
					throw new UnmappedQueryPartException(this.Guid, this.Name.Value);
				}

				// The message names only the first unqualified field.
				throw new QueryPartDiagnosisException(this.Guid, "Template instance has unpopulated required field",
													   TemplateInstanceText.Error_ExpressionTemplateXHasUnpopulatedRequiredFieldY.FormatWith(
													   this.Name.Value, this.UnqualifiedFields.First()), QueryText.Error_Query)
													   { ErrorCode = OlapErrorCode.ExpressionTemplateHasUnpopulatedRequiredField };
			}
		}

		/// <summary>
		/// A field counts as missing unless it is the default field and ignoreDefaultField is true.
		/// </summary>
		private bool HasUnpopulatedRequiredFields(bool ignoreDefaultField) => this.UnqualifiedFields.Any(fieldName => fieldName != TemplateInstance.DefaultField || !ignoreDefaultField);

		public string DrillThroughOverrideField => this.Fields.FirstOrDefault(kv => kv.Value.DrillThroughOverrideSet).Key;

		/// <summary>
		/// Holds only when a drill-through override field exists and its value is a SetList with at
		/// least one set.
		/// </summary>
		public bool HasDrillThroughOverride => (this.DrillThroughOverrideField?.IsNotEmpty() ?? false) && this.GetInstanceValue(this.DrillThroughOverrideField) is SetList sl && sl.Sets.Any();

		[ForXmlSerializationOnly]
		protected TypedTemplateInstance()
		{
		}

		protected internal TypedTemplateInstance(ExpressionTemplateInstance templateInstance)
		{
			this._templateInstance = templateInstance;
			this.ResetName();
		}

		void ResetName()
		{
			// The order of preference is abbreviated name, then full name, then the localized
			// untitled label.
			var resourceForRead = this._templateInstance.TemplateResource.ResourceForRead;
			this.Name = resourceForRead?.AbbreviatedName?.NullIfEmpty()?.Clone()
						?? resourceForRead?.Name?.NullIfEmpty()?.Clone()
						?? new LocalizableString(new ResxReference(typeof(QueryPartText), nameof(QueryPartText.Label_Untitled)));
		}

		public override T Accept<T>(IQueryPartVisitor<T> visitor)
		{
			return visitor.Template(this);
		}

		public bool IsFullyQualified()
		{
			return this.UnqualifiedFields.None();
		}

		public bool CompletelyUnqualified()
		{
			// An instance with no fields is never completely unqualified.
			return this.TemplateInstance.Fields.Any() && this.TemplateInstance.Fields.All(kv => !this.InstanceValueProvided(kv.Key));
		}

		public bool InstanceValueProvided(string key)
		{
			var value = this.TemplateInstance.GetInstanceValue(key);
			var nonEmptyString = !(value as string).IsNullOrEmpty();

			// If the Numeric field has a formula with no components, the value is treated as NaN
			if (this.Fields[key].FieldType == FieldType.Numeric)
			{
				// A formula counts only when it has components; a non-empty string also counts for
				// this and the next two types.
				return ((value as FormulaMember)?.Formula?.Components?.Count > 0) || nonEmptyString;
			}

			if (this.Fields[key].FieldType == FieldType.SetList)
			{
				return ((value as SetList)?.Sets?.Count > 0) || nonEmptyString;
			}

			if (this.Fields[key].FieldType == FieldType.Tuple)
			{
				return ((value as Tuple)?.Members?.Count > 0) || nonEmptyString;
			}

			if (this.Fields[key].FieldType == FieldType.Member)
			{
				// Any non-null value satisfies an ordinary member field, but a context-time member
				// field accepts only an IMember.
				if (!this.Fields[key].ContextTimeMember && value != null)
				{
					return true;
				}

				return value is IMember;
			}

			// Any other field is provided when it has a value
			return value != null;
		}

		public IEnumerable<string> UnqualifiedFields
		{
			get
			{
				var hasOptionalFormattingField = false;
				var unqualifiedFields = new List<string>();
				foreach (var kvp in this.TemplateInstance.Fields)
				{
					// A reference template leaves its default field open.
					if (this.TemplateInstance is { IsReferenceTemplate: true } && kvp.Key == this.TemplateInstance.DefaultField)
					{
						continue;
					}

					if (kvp.Value.Optional)
					{
						continue;
					}

					if (kvp.Value.FieldType is FieldType.GeneratedNumeric or FieldType.GeneratedUserInput)
					{
						// Check that the value is population with numerics, and at least 1
						if (!int.TryParse(this.TemplateInstance.GetInstanceValue(kvp.Key)?.ToString(), out var intValue))
						{
							unqualifiedFields.Add(kvp.Key);
						}

						// Check each generated field based on the intValue
						for (var i = 1; i <= intValue; i++)
						{
							var newKey = kvp.Key + i.ToPlainString();
							if (kvp.Value.FieldType == FieldType.GeneratedNumeric)
							{
								// Check formula components - used by numeric fields
								var formulaMember = (FormulaMember)this.TemplateInstance.GetInstanceValue(newKey);
								if (formulaMember == null || !formulaMember.Formula.Components.Any())
								{
									unqualifiedFields.Add(newKey);
								}
							}
							else
							{
								// Check value - used by user input fields
								if (double.IsNaN((this.TemplateInstance.GetInstanceValue(newKey) as double?) ?? double.NaN))
								{
									unqualifiedFields.Add(newKey);
								}
							}
						}
					}
					else if (this.GetIsFieldUnpopulated(kvp.Key))
					{
						unqualifiedFields.Add(kvp.Key);
					}
					else if (this.TemplateInstance.Fields[kvp.Key].FormattingProperty)
					{
						// Set only for formatting fields that are populated.
						hasOptionalFormattingField = true;
					}
				}

				// Once any formatting field is filled, the unfilled formatting fields are no
				// longer reported; the filter runs lazily, when the result is enumerated.
				return hasOptionalFormattingField
					? unqualifiedFields.Where(key => !this.TemplateInstance.Fields[key].FormattingProperty)
					: unqualifiedFields;
			}
		}

		public bool GetIsFieldUnpopulated(string key)
		{
			// A user-input field is unpopulated when its text is null or empty.
			if (this.TemplateInstance.Fields[key].FieldType == FieldType.UserInput
				&& (this.TemplateInstance.GetInstanceValue(key) == null || this.TemplateInstance.GetInstanceValue(key).ToString().IsNullOrEmpty()))
			{
				return true;
			}

			// A null value still counts as populated when a drill-through value is stored under
			// the token followed by the key in parentheses.
			if (this.TemplateInstance.GetInstanceValue(key) == null && this.TemplateInstance.GetInstanceValue(TemplateTokens.Drillthrough + "(" + key + ")") == null)
			{
				return true;
			}

			// A string is a placeholder except for the listed types, which may hold text.
			if (this.TemplateInstance.GetInstanceValue(key) is string && this.TemplateInstance.Fields[key].FieldType
				is not (FieldType.UserInput or FieldType.GeneratedMemberPicker or FieldType.Tuple or FieldType.HrtCollection
				or FieldType.TimePeriod or FieldType.SetList))
			{
				return true;
			}

			// Empty sets, tuples and formulas are treated the same as no value.
			if (this.TemplateInstance.GetInstanceValue(key) is SetList setList && setList.Sets?.Count == 0)
			{
				return true;
			}

			if (this.TemplateInstance.GetInstanceValue(key) is Tuple tuple && tuple.Members?.Count == 0)
			{
				return true;
			}

			if (this.TemplateInstance.GetInstanceValue(key) is FormulaMember fm && fm.Formula?.Components?.Count == 0)
			{
				return true;
			}

			return false;
		}

		public IEnumerable<IResourceReference> ResourceReferences
		{
			get
			{
				// Yields only the template reference, which may be null.
				yield return this.TemplateInstance.TemplateResource;
			}
		}

		public override string ToString()
		{
			// A BooleanTemplateInstance, for example, is shown as "Boolean".
			var instanceTypeTrimmed = this.GetType().Name.Replace("TemplateInstance", string.Empty);
			var templateName = this.TemplateResourceReference.Name?.Value;
			var fields = string.Join(", ", this.TemplateInstance.Fields.Keys);
			return instanceTypeTrimmed + " \u0192 " + templateName + " (" + fields + ") '" + this.Caption + "'";
		}

		public bool NameIsCopyOfTemplateName()
		{
			// Compares default-culture text against both the full name and the abbreviated name of
			// the template.
			return this.Name.DefaultCultureValue == this.TemplateResourceReference.ResourceForRead?.Name?.DefaultCultureValue
					|| this.Name.DefaultCultureValue == this.TemplateResourceReference.ResourceForRead?.AbbreviatedName?.DefaultCultureValue;
		}

		public bool IsUntitled()
		{
			// Compares the current-culture value with the untitled label that ResetName falls back
			// to.
			return this.Name.Value == QueryPartText.Label_Untitled;
		}

		[CanBeNull]
		protected virtual IEnumerable<HierarchyDynamism> InheritedDimensionality() => this.GetInheritedDimensionality((_, qp) => QueryPart.DimensionalityDynamism(qp));

		// Derive the function's Dimensionality and Dynamic Dimensionality based on the dimension and secondary dimension fields of the template.
		// If neither field holds a query part, fall back to the dynamic time context when either field is a context time member.
		[CanBeNull]
		public virtual IEnumerable<HierarchyDynamism> DeriveTemplateDimensionality() => this.DeriveTemplateDimensionality((_, qp) => QueryPart.DimensionalityDynamism(qp));

		/// <summary>
		/// Adds the default time context as a fallback when nothing can be inherited.
		/// </summary>
		[CanBeNull]
		protected IEnumerable<HierarchyDynamism> DeriveTemplateDimensionality(Func<string, IQueryPart, IEnumerable<HierarchyDynamism>> getDimensionalityFromField) => this.GetInheritedDimensionality(getDimensionalityFromField) ?? this.DefaultTimeContext();

		private IEnumerable<HierarchyDynamism> GetInheritedDimensionality(Func<string, IQueryPart, IEnumerable<HierarchyDynamism>> getDimensionalityFromField)
		{
			// A template that targets measures reports the measures hierarchy, which is not
			// dynamic, without reading any field.
			if (this.TemplateResource?.DimensionField == "[Measures]")
			{
				return new[] { new HierarchyDynamism("[Measures]", false) };
			}

			// The primary dimension field wins; the secondary field is used only when the primary
			// holds nothing usable.
			if (this.TemplateResource?.DimensionField.Safe(this.GetInstanceValue) is IQueryPart dimension && !dimension.IsNullOrEmpty())
			{
				return getDimensionalityFromField(this.TemplateResource.DimensionField, dimension);
			}

			if (this.TemplateResource?.SecondaryDimensionField.Safe(this.GetInstanceValue) is IQueryPart secondaryDimension && !secondaryDimension.IsNullOrEmpty())
			{
				return getDimensionalityFromField(this.TemplateResource.SecondaryDimensionField, secondaryDimension);
			}

			return null;
		}

		/// <summary>
		/// Gives one dynamic entry with no hierarchy name, and only when either dimension field is
		/// a context-time member.
		/// </summary>
		private IEnumerable<HierarchyDynamism> DefaultTimeContext() => this.IsContextTimeMemberField(this.TemplateResource?.DimensionField) || this.IsContextTimeMemberField(this.TemplateResource?.SecondaryDimensionField) ? new[] { new HierarchyDynamism(null, true, "$DynamicDimensionality") } : null;

		/// <summary>Replaces a query part held anywhere inside this instance's fields, without validating (028's drop handlers).</summary>
		public void ReplaceQueryPartInternal(IQueryPart queryPart, IQueryPart replaceWithQueryPart) => InternalQueryPartReplacer.ReplaceQueryPartInternal(this, queryPart, replaceWithQueryPart);

		/// <summary>
		/// False for an empty name or a field the template does not define.
		/// </summary>
		public bool IsContextTimeMemberField(string field) => field.IsNotEmpty() && this.TemplateResource?.TemplateFields.Get(field)?.ContextTimeMember == true;

		[CanBeNull]
		public string GetFieldContainingQueryPart(Guid queryPartId)
		{
			// Returns the first field containing the query part, otherwise null
			var fieldName = this.Fields.Keys.FirstOrDefault(f => (this.GetInstanceValue(f) is IQueryPart qp) && (QueryPart.FindQueryPart(new[] { qp }, queryPartId) != null));
			return fieldName;
		}
	}
}
