using System.Diagnostics.CodeAnalysis;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.SerializationModels;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using PelvazoNamedSet = Pelvazo.Query.QueryParts.PelvazoNamedSet;
using static Pelvazo.Collections.CollectionExtensions;

namespace GarmeFen.Resources.CellSets.SerializationModel;

/// <summary>
/// Extension methods whose public members are the entry points for whole axes, set lists,
/// calculations, formulas and single components; everything else is a recursive helper.
/// </summary>
public static class QueryConverter {
    public static QueryPart[] ToSerializedAxis(this Axis axis, QuerySerializationOptions options)
        => ToSerializedSets(axis.Sets, options);
    
    public static QueryPart[] ToSerializedSets(this SetList setList, QuerySerializationOptions options)
        => setList.Sets.Select(s => s.ToSerializedQueryPart(options)).ToArray();
    
    public static QueryPart[] ToSerializedCalculations(this IEnumerable<ICalculation> calculations, QuerySerializationOptions options)
        => calculations.Select(c => c.ToSerializedQueryPart(options)).ToArray();
    
    /// <summary>
    /// A formula becomes a flat array with one serialized part per component, in component order,
    /// so operators and operands stay in sequence.
    /// </summary>
    public static QueryPart[] ToSerializedFormula(this Formula formula, QuerySerializationOptions options)
        => formula.Components.Select(c => c.ToSerializedQueryPart(options)).ToArray();
    
    public static QueryPart ToSerializedSetComponent(this ISetComponent component, QuerySerializationOptions options)
        => component.ToSerializedQueryPart(options);
    
    public static QueryPart ToSerializedHierarchy(this IHierarchy component, QuerySerializationOptions options)
        => component.ToSerializedQueryPart(options);
    
    
    /// <summary>
    /// Every branch that builds a part returns it to the shared WithCommonProperties call at the
    /// end, so nested parts produced through recursion get caption, link and id handling at each
    /// level.
    /// </summary>
    private static QueryPart ToSerializedQueryPart(this IQueryPart queryPart, QuerySerializationOptions options)
    {
        var serialized = queryPart switch {
            Dimension dimension => new QueryPart { Dimension = dimension.UniqueName },
            DimensionAttribute attribute => new QueryPart { Attribute = attribute.UniqueName },
            FormulaMember formulaMember => Pelvazo.Query.QueryParts.QueryPart.UnwrapSingleNumericTemplateInstanceInFormulaContainer(formulaMember) is {} instance
                ? instance.ToSerializedFunction(options, true)
                : throw new InvalidOperationException("Non-boxing FormulaMember outside of function field"),
            Hierarchy hierarchy => new QueryPart { Hierarchy = hierarchy.UniqueName },
            Level level => new QueryPart { Level = level.UniqueName },
            Measure measure => new QueryPart { Measure = measure.UniqueName },
            MeasureGroup measureGroup => new QueryPart { MeasureGroup = measureGroup.MeasureGroupName },
            Member member => new QueryPart { Member = member.UniqueName },
            MemberProperty memberProperty => new QueryPart { MemberProperty = $"{memberProperty.LevelUniqueName}.[{memberProperty.PropertyName}]" },
            MemberSet memberSet => new QueryPart {
                Function = new QueryFunction {
                    Name = TemplateInstanceCreation.CreateTemplateInstance(SystemResources.CustomSet)!.TemplateResource.Name.DefaultCultureValue,
                    ResourceId = SystemResources.CustomSet,
                    Fields = {["@Set"] = memberSet.Members.Select(m => m.ToSerializedQueryPart(options)).ToArray()}
                }
            },
            NamedSet namedSet => new QueryPart { CubeNamedSet = namedSet.UniqueName },
            ReferenceMember referenceMember => new QueryPart { MemberReference = new QueryPartId(referenceMember.ReferenceId) },
            ReferenceSet referenceSet => new QueryPart { SetReference = new QueryPartId(referenceSet.ReferenceId) },
            SetComponentContainerSet setComponentContainerSet => setComponentContainerSet.Member.Value.ToSerializedQueryPart(options),
            OperatorTemplateInstance op => op.ToSerializedOperator(),
            TypedTemplateInstance typedTemplateInstance when !typedTemplateInstance.IsConstant() => typedTemplateInstance.ToSerializedFunction(options, false),
            TypedTemplateInstance typedTemplateInstance => typedTemplateInstance.GetConstantValue() is { } constantValue ? FieldValue(constantValue, options).SingleOrDefault()
                : throw new InvalidOperationException("Constant template instance without value."),
            PelvazoCalculatedMemberInstance pelvazoCalculatedMemberInstance => new QueryPart {
                CalculatedMember = ResourceReferenceConverter.ToSerializedReference(pelvazoCalculatedMemberInstance.CalculatedMemberResource)
            },
            PelvazoNamedSetInstance pelvazoNamedSetInstance => new QueryPart {
                NamedSet = ResourceReferenceConverter.ToSerializedReference(pelvazoNamedSetInstance.NamedSetResource)
            },

            Axis => throw new InvalidOperationException("Non-top-level axis in query"),
            MdxParameter => throw new InvalidOperationException("MdxParameter in query"),
            QueryPartWrapper => throw new InvalidOperationException("QueryPartWrapper in query."),
            RawSetFilter => throw new InvalidOperationException("Raw set filter in query."),
            ReferencePin => throw new NotImplementedException("ReferencePin in query."),
            SummaryReferenceMember => throw new NotImplementedException("SummaryReferenceMember in query."),
            ResourcePart => throw new NotImplementedException("ResourcePart in query."),
            SetList => throw new InvalidOperationException("SetList outside of Axis or Function field."),
            Pelvazo.Query.QueryParts.Tuple => throw new NotImplementedException("Tuple in query."),
            
            _ => throw new ArgumentOutOfRangeException(nameof(queryPart), $"Unexpected query part type {GetTypeNameSafe(queryPart)}.")
        };
        return serialized.WithCommonProperties(queryPart, options);
    }
    
    /// <summary>
    /// Builds a function part from the template's default-culture name, resource id and all
    /// instance values; includeMemberId is true only on the boxed FormulaMember path.
    /// </summary>
    [SuppressMessage("ReSharper", "ReturnValueOfPureMethodIsNotUsed")]
    private static QueryPart ToSerializedFunction(this TypedTemplateInstance typedTemplateInstance, QuerySerializationOptions options, bool includeMemberId)
    {
        var serialized = new QueryPart();
        serialized.Function = new QueryFunction {
            Name = typedTemplateInstance.TemplateResource.Name.DefaultCultureValue,
            ResourceId = typedTemplateInstance.TemplateResource.Id,
            MemberId = includeMemberId ? typedTemplateInstance.Guid : null,
            Fields = typedTemplateInstance.TemplateInstance.InstanceValues.ToSortedDictionary(f => f.Key, f => f.Value.FieldValue(options))
        };
        return serialized;
    }
    
    /// <summary>
    /// Converts one template field value into an array of parts. Scalars yield one element, a
    /// FormulaMember is flattened into its components, and a SetList yields one part per set.
    /// SetList and FormulaMember must be matched before the general IQueryPart case, because
    /// ToSerializedQueryPart rejects a bare SetList.
    /// </summary>
    private static QueryPart[] FieldValue(this object fieldValue, QuerySerializationOptions options)
        => fieldValue switch {
            string s => [new QueryPart { Text = s }],
            int i => [new QueryPart { Number = i }],
            long l => [new QueryPart { Number = l }],
            double d => [new QueryPart { Number = d }],
            decimal d => [new QueryPart { Number = (double)d }],
            bool b => [new QueryPart { Boolean = b }],
            FormulaMember formula => formula.Formula.Components.Select(c => c.ToSerializedQueryPart(options)).ToArray(),
            SetList setList => setList.ToSerializedSets(options),
            IQueryPart queryPart => [queryPart.ToSerializedQueryPart(options)],
            
            _ => throw new ArgumentOutOfRangeException(nameof(fieldValue), GetTypeNameSafe(fieldValue), "Unexpected field value type")
        };

    /// <summary>
    /// Works on a copy made with a `with` expression, so the part passed in is not changed.
    /// </summary>
    private static QueryPart WithCommonProperties(this QueryPart serialized, IQueryPart domain, QuerySerializationOptions options)
    {
        var d = serialized with { };
        // The caption is written as empty when it equals the default-culture name of the single
        // resource reference (as given by SingleOrDefaultIfMore). Otherwise the domain caption is
        // used, with null written as empty.
        d.Caption = domain is IResourceReferenceQueryPart resourceRef && resourceRef.Caption == resourceRef.ResourceReferences.SingleOrDefaultIfMore()?.Name.DefaultCultureValue
            ? string.Empty
            : domain.Caption ?? string.Empty;
        var updated = d;
        // A link already present, for example from a recursive call on a container's inner part,
        // is kept.
        if (updated.Link.IsNullOrEmpty())
            updated = updated with { Link = QueryPartLink(domain)};
        // Because && binds tighter than ||, a RefId is written either when the options ask for all
        // GUIDs and none is set yet, or whenever the part is referenceable, in which case any
        // existing RefId is overwritten.
        if (options.IncludeAllQueryPartGuids && updated.RefId is null || domain.IsReferenceable())
            updated = updated with { RefId = new QueryPartId(domain.Guid) };
        return domain is ITemplateAugmentable templateAugmentable
            ? updated.WithReferenceTemplates(templateAugmentable, options)
            : updated;
    }

    /// <summary>
    /// Sets are always referenceable; set components only when they report CanBeReferenced.
    /// </summary>
    private static bool IsReferenceable(this IQueryPart queryPart)
        => queryPart is IReferenceableSet or IReferenceableSetComponent { CanBeReferenced: true };

    public static string QueryPartLink(IQueryPart domain)
        => $"[{domain.Caption}](qp://{domain.QueryPartLinkType()}/{domain.Guid})";

    /// <summary>
    /// Template instances get a fixed kind name, and every other part uses its runtime class name.
    /// </summary>
    private static string QueryPartLinkType(this IQueryPart domain)
        => domain switch {
            OperatorTemplateInstance => "Operator",
            TypedTemplateInstance => "Function",
            _ => domain.GetType().Name
        };

    private static QueryPart WithReferenceTemplates(this QueryPart serialized, ITemplateAugmentable templateAugmentable, QuerySerializationOptions options)
        => templateAugmentable.TemplateInstances.Aggregate(serialized, (current, templateInstance)
            => new QueryPart { Function = new QueryFunction {
                    Name = templateInstance.TemplateResource.Name.DefaultCultureValue, ResourceId = templateInstance.TemplateResourceReference.Id, Fields = {
                        [templateInstance.TemplateInstance.DefaultField!] = [current]
                    }
                }
            }.WithCommonProperties(templateInstance, options));

    /// <summary>
    /// Maps system operator resource ids to operator values. The values are nullable so that the
    /// result of Get can be null-checked at ToSerializedOperator before throwing "Unknown
    /// operator".
    /// </summary>
    private static readonly Dictionary<Guid, QueryOperator?> Operators = new() {
        [SystemResources.And] = QueryOperator.And,
        [SystemResources.Else] = QueryOperator.Else,
        [SystemResources.ElseIf] = QueryOperator.ElseIf,
        [SystemResources.EndIf] = QueryOperator.EndIf,
        [SystemResources.If] = QueryOperator.If,
        [SystemResources.Not] = QueryOperator.Not,
        [SystemResources.Or] = QueryOperator.Or,
        [SystemResources.Then] = QueryOperator.Then,
        [SystemResources.Xor] = QueryOperator.Xor,
        [SystemResources.CloseBracket] = QueryOperator.CloseParen,
        [SystemResources.OpenBracket] = QueryOperator.OpenParen,
        [SystemResources.Equal] = QueryOperator.Equal,
        [SystemResources.GreaterThan] = QueryOperator.GreaterThan,
        [SystemResources.GreaterThanEquals] = QueryOperator.GreaterThanOrEqual,
        [SystemResources.LessThan] = QueryOperator.LessThan,
        [SystemResources.LessThanEquals] = QueryOperator.LessThanOrEqual,
        [SystemResources.NotEqual] = QueryOperator.NotEqual,
        [SystemResources.Add] = QueryOperator.Add,
        [SystemResources.Subtract] = QueryOperator.Subtract,
        [SystemResources.Multiply] = QueryOperator.Multiply,
        [SystemResources.Divide] = QueryOperator.Divide,
        [SystemResources.Exponent] = QueryOperator.Exponent,
        [SystemResources.Null] = QueryOperator.Null
    };

    /// <summary>
    /// Built from Operators at type initialization; every value is non-null and each operator
    /// appears once, so the null-forgiving unwrap and ToDictionary both succeed.
    /// </summary>
    private static readonly Dictionary<QueryOperator, Guid?> ReverseOperators
        = Operators.ToDictionary(kv => kv.Value!.Value, kv => new Guid?(kv.Key));
    
    /// <summary>
    /// Operators carry only Op; the caller still adds caption, link and RefId.
    /// </summary>
    private static QueryPart ToSerializedOperator(this OperatorTemplateInstance op)
    {
        var serialized = new QueryPart();
        var result = Operators.Get(op.TemplateResource.Id);
        serialized.Op = result ?? throw new InvalidOperationException($"Unknown operator {op.TemplateResourceReference.Name}");
        return serialized;
    }

    /// <summary>
    /// Null-tolerant full type name, used only inside exception messages.
    /// </summary>
    private static string? GetTypeNameSafe(object? obj) => obj?.GetType().FullName;
    
    /// <summary>
    /// The axis kind comes from the caller, since the serialized axis holds only its sets.
    /// </summary>
    public static Axis ToDomainAxis(this QueryPart[] serializedAxis, AxisEnum axisEnum, DeserializationCubeDef cubeDef)
        => new(serializedAxis.ToDomainSets(cubeDef), axisEnum);
    
    public static SetList ToDomainSets(this QueryPart[] serializedSets, DeserializationCubeDef cubeDef)
        => new(serializedSets.Select(s => s.ToDomainSet(cubeDef)));
    
    public static ICalculation[] ToDomainCalculations(this QueryPart[] serializedCalculations, DeserializationCubeDef cubeDef)
        => serializedCalculations.Select(c => c.ToDomainCalculation(cubeDef)).ToArray();

    /// <summary>
    /// Turns a serialized part into a set. A part that is already a set is returned as is, a set
    /// component is wrapped through ToSet, and any other part is first converted with
    /// ToSetComponent.
    /// </summary>
    private static ISet ToDomainSet(this QueryPart serialized, DeserializationCubeDef cubeDef)
    {
        var domain = serialized.ToDomainQueryPart(cubeDef) ??
                     throw new ArgumentOutOfRangeException(nameof(serialized), serialized, "Unexpected query part structure for axis set.");
        if (domain is ISet set)
            return set;
        if (domain is ISetComponent component)
            return component.ToSet();
        var setComponent = domain.ToSetComponent();
        // When the wrapping component can be referenced and a RefId was stored, the component
        // takes that RefId so references resolve to the set component. If the inner part already
        // holds the same value, from WithCommonProperties, it gets a fresh Guid so the two objects
        // don't share an id.
        if (setComponent is IReferenceableSetComponent { CanBeReferenced: true } referenceableSetComponent && serialized.RefId is not null)
        {
            referenceableSetComponent.Guid = serialized.RefId;
            if (domain.Guid == serialized.RefId)
                domain.Guid = Guid.NewGuid();
        }
        return setComponent.ToSet();
    }
    
    private static ICalculation ToDomainCalculation(this QueryPart serialized, DeserializationCubeDef cubeDef)
        => serialized.ToDomainQueryPart(cubeDef) as ICalculation ??
           throw new ArgumentOutOfRangeException(nameof(serialized), serialized, "Unexpected query part structure for calculation.");

    /// <summary>
    /// Each branch below is tried in order, and the first populated property wins; a part with both
    /// Dimension and Member set becomes a Dimension.
    /// </summary>
    private static IQueryPart ToDomainQueryPart(this QueryPart serialized, DeserializationCubeDef cubeDef)
    {
        var applyCommonProperties = true;
        var domain = serialized switch {
            { Dimension: { } d } => ToDomainDimension(d, cubeDef),
            { Attribute: { } a } => new DimensionAttribute(a),
            { Hierarchy: { } h } => new Hierarchy(h),
            { Level: { } l } => ToDomainLevel(l, cubeDef),
            { Measure: { } m } => new Measure(m),
            { MeasureGroup: { } mg } => new MeasureGroup(mg),
            { Member: { } m } => ToDomainMember(m, cubeDef),
            { MemberProperty: { } mp } => ToDomainMemberProperty(mp, cubeDef),
            { CalculatedMember: { } r } => new PelvazoCalculatedMemberInstance(r.ToDomainReference<PelvazoCalculatedMember>()),
            { NamedSet: { } r } => new PelvazoNamedSetInstance(r.ToDomainReference<PelvazoNamedSet>()),
            { Function: { } f } => ToDomainFunction(f, serialized, cubeDef, out applyCommonProperties),
            { Op: { } op } => ToDomainOperator(op),
            { CubeNamedSet: { } n } => ToDomainCubeNamedSet(n, cubeDef),
            { SetReference: { } refId } => new ReferenceSet { ReferenceId = refId },
            { MemberReference: { } refId } => new ReferenceMember { ReferenceId = refId },
            
            _ => throw new ArgumentOutOfRangeException(nameof(serialized), serialized, "Unexpected QueryPart structure.")
        };
        // Common properties are applied here except when the function path has already done so,
        // which avoids overwriting a Guid that came from MemberId.
        return applyCommonProperties ? domain.WithCommonProperties(serialized, cubeDef) : domain;
    }

    /// <summary>
    /// Uses the cube definition's default hierarchy when it has one, otherwise builds the dimension
    /// from its name alone; the Level, Member and NamedSet helpers below follow the same pattern.
    /// </summary>
    private static Dimension ToDomainDimension(string uniqueName, DeserializationCubeDef cubeDef)
    {
        var defaultHierarchy = cubeDef.GetDimension(uniqueName).DefaultHierarchy;
        return !defaultHierarchy.IsNullOrEmpty()
            ? new Dimension(uniqueName, defaultHierarchy)
            : new Dimension(uniqueName);
    }

    private static Level ToDomainLevel(string uniqueName, DeserializationCubeDef cubeDef)
    {
        var hierarchyUniqueName = cubeDef.GetLevel(uniqueName).HierarchyUniqueName;
        return !hierarchyUniqueName.IsNullOrEmpty()
            ? new Level(uniqueName, hierarchyUniqueName)
            : new Level(uniqueName);
    }

    private static Member ToDomainMember(string uniqueName, DeserializationCubeDef cubeDef)
    {
        var hierarchy = cubeDef.GetMember(uniqueName).Hierarchy;
        return !hierarchy.IsNullOrEmpty()
            ? new Member(uniqueName, hierarchy)
            : new Member(uniqueName);
    }
    
    /// <summary>
    /// Reverses the "{level}.[{property}]" form written during serialization. For
    /// "[Customer].[City].[Population]" the level is "[Customer].[City]", and the last part passed
    /// through TrimToName is the property; both are then replaced by the cube definition's values.
    /// </summary>
    private static MemberProperty ToDomainMemberProperty(string serializedMemberProperty, DeserializationCubeDef cubeDef)
    {
        var parts = serializedMemberProperty.SplitUniqueName().ToArray();
        // At least a level part and a property part are needed.
        if (parts.Length < 2)
            throw new ArgumentOutOfRangeException(nameof(serializedMemberProperty), serializedMemberProperty, "Invalid member property unique name format.");
        var levelUniqueName = parts[..^1].JoinUniqueNameParts();
        var memberPropertyName = parts[^1].TrimToName();
        var memberProperty = cubeDef.GetMemberProperty(levelUniqueName, memberPropertyName);
        return new MemberProperty(memberProperty.LevelUniqueName, memberProperty.PropertyName);
    }

    /// <summary>
    /// Recreates a function from its resource id, or, for a reference template, reattaches the
    /// template to the part it wraps.
    /// </summary>
    private static IQueryPart ToDomainFunction(QueryFunction function, QueryPart serialized, DeserializationCubeDef cubeDef, out bool applyCommonProperties)
    {
        var templateInstance = TemplateInstanceCreation.CreateTemplateInstance(function.ResourceId)
                               ?? throw new InvalidOperationException($"Unknown function {function.ResourceId}");
        // A reference template with exactly one serialized field is treated as a wrapper produced
        // by WithReferenceTemplates, if its default field holds exactly one part.
        if (templateInstance.TemplateInstance.IsReferenceTemplate && function.Fields.IsSingular())
        {
            var defaultFieldValue = function.GetDefaultFieldValues(templateInstance) is [var single] ? single : null;
            // The inner part is deserialized first, so nested wrappers unwind inside out. For T2 {
            // [T1 { [P] }] }, P receives T1 and then T2, restoring the original template order.
            if (defaultFieldValue is not null
                && Pelvazo.Query.QueryParts.QueryPart.BoxedForTemplateFieldType(defaultFieldValue.ToDomainQueryPart(cubeDef), templateInstance.TemplateInstance.DefaultFieldType) is ITemplateAugmentable augmentable)
            {
                applyCommonProperties = false;
                // The template instance takes its caption and id from this wrapper, while the
                // returned object is the inner part, which already had its own properties applied.
                templateInstance = (TypedTemplateInstance)templateInstance.WithCommonProperties(serialized, cubeDef);
                augmentable.TemplateInstances.Add(templateInstance);
                return augmentable;
            }
        }
        // Ordinary functions get every field converted according to the template's declared field
        // type.
        foreach (var field in function.Fields)
            templateInstance.SetInstanceValue(field.Key, field.Value.ToDomainFieldValue(templateInstance, field.Key, cubeDef));
        // A MemberId exists only for functions written from a boxed FormulaMember. It is assigned
        // after the common properties, so it replaces any Guid taken from RefId.
        if (function.MemberId != null)
        {
            templateInstance.WithCommonProperties(serialized, cubeDef);
            templateInstance.Guid = (Guid)function.MemberId;
            applyCommonProperties = false;
        }
        else
        {
            applyCommonProperties = true;
        }

        return templateInstance;
    }

    private static QueryPart[] GetDefaultFieldValues(this QueryFunction function, TypedTemplateInstance templateInstance)
        => templateInstance.TemplateInstance.DefaultField is { } defaultField && function.Fields.TryGetValue(defaultField, out var fieldValue)
            ? fieldValue
            : [];

    private static object ToDomainFieldValue(this QueryPart[] serializedFieldValues, TypedTemplateInstance templateInstance, string fieldName, DeserializationCubeDef cubeDef)
    {
        // An unknown field name falls back to default(FieldType), which is handled as a scalar
        // field.
        var fieldType = templateInstance.GetFieldOrClosestMatch(fieldName)?.FieldType ?? default;
        return fieldType switch {
            default(FieldType) or 
            FieldType.UserInput or FieldType.GeneratedUserInput or FieldType.CheckBox or FieldType.DropDown or FieldType.RadioButton or FieldType.Color or
            FieldType.AttrRef or 
            FieldType.CSBoolean or FieldType.CSNumber or FieldType.CSString or FieldType.CSMdx or
            FieldType.Select or FieldType.SingleSelect 
                => serializedFieldValues is [{ Text: {} t }] ? t 
                : serializedFieldValues is [{ Number: {} n }] ? n 
                : serializedFieldValues is [{ Boolean: {} b }] ? b 
                : throw new ArgumentOutOfRangeException(nameof(serializedFieldValues), serializedFieldValues, "Unexpected field value structure for single-value field."),
            
            FieldType.SetList or FieldType.CalculationSetList or FieldType.DrillthroughOverrideSetList or
            FieldType.List or FieldType.ListSet or FieldType.SortedList => 
                new SetList(serializedFieldValues.Select(v => (ISet)v.ToDomainSet(cubeDef))),
            FieldType.Expression or FieldType.Decimal =>
                new FormulaMember(FormulaType.NumericTemplate, serializedFieldValues.Select(v => v.ToDomainFormulaComponent(cubeDef)).ToArray()) { TemplateFieldContainer = true },
            FieldType.Numeric or FieldType.Calculation =>
                new FormulaMember(FormulaType.Numeric, serializedFieldValues.Select(v => v.ToDomainFormulaComponent(cubeDef)).ToArray()) { TemplateFieldContainer = true },
            FieldType.MdxPattern =>
                new FormulaMember(FormulaType.QueryTemplate, serializedFieldValues.Select(v => v.ToDomainFormulaComponent(cubeDef)).ToArray()) { TemplateFieldContainer = true },
            FieldType.Text or FieldType.Boolean or 
            FieldType.DimensionAttribute or FieldType.MemberProperty or FieldType.CalculatedMemberParent or FieldType.ReferenceSetComponent or
            FieldType.Axis or FieldType.Dimension or FieldType.DimensionAttr or FieldType.Hierarchy or 
            FieldType.Level or FieldType.MeasureGroup or FieldType.MeasuresHierarchy or FieldType.Measure or 
            FieldType.Member or FieldType.ReferenceMember or FieldType.ReferenceSet or FieldType.Set 
                => serializedFieldValues is [var queryPart] ? queryPart.ToDomainQueryPart(cubeDef)
                : throw new ArgumentOutOfRangeException(nameof(serializedFieldValues), serializedFieldValues, "Wrong number of field values for single-query-part field."),
            
            FieldType.Tuple => new Pelvazo.Query.QueryParts.Tuple(serializedFieldValues.Select(v => v.ToDomainQueryPart(cubeDef)).Select(p => p as ISetComponent
                ?? throw new ArgumentOutOfRangeException(nameof(serializedFieldValues), p, "Tuple field value must be a set component."))),
            
            _ => throw new ArgumentOutOfRangeException(nameof(fieldType), fieldType, "Unexpected field type.")
        };
    }

    /// <summary>
    /// Looks up the operator's system template id and creates a fresh instance of that template;
    /// both a missing mapping and a missing template throw.
    /// </summary>
    private static OperatorTemplateInstance ToDomainOperator(QueryOperator op)
    {
        var templateId = ReverseOperators.Get(op);
        return templateId switch {
            not null and var id => (OperatorTemplateInstance)(TemplateInstanceCreation.CreateTemplateInstance(id.GetValueOrDefault()) ??
                                                              throw new InvalidOperationException($"Unknown operator template {id.GetValueOrDefault()}")),
            _ => throw new InvalidOperationException($"Unknown operator {op}")
        };
    }

    private static IQueryPart ToDomainFormulaComponent(this QueryPart serialized, DeserializationCubeDef cubeDef)
        => serialized switch {
            { Number: { } n } => n.ToQueryPart(),
            _ => serialized.ToDomainQueryPart(cubeDef)
        };

    private static NamedSet ToDomainCubeNamedSet(string uniqueName, DeserializationCubeDef cubeDef)
    {
        var hierarchy = cubeDef.GetNamedSet(uniqueName).Hierarchy;
        return !hierarchy.IsNullOrEmpty() ? new NamedSet(uniqueName, hierarchy) : new NamedSet(uniqueName);
    }

    /// <summary>
    /// Mutates and returns the same domain object. UpdateName runs first against the real cube
    /// definition, and a stored caption then overrides the name only if it is non-empty, differs
    /// from the current caption, and the part is not a schema part. An empty caption, which
    /// serialization writes when it matched the resource name, leaves the name set by UpdateName.
    /// </summary>
    private static IQueryPart WithCommonProperties(this IQueryPart domain, QueryPart serialized, DeserializationCubeDef cubeDef)
    {
        domain.UpdateName(cubeDef.RealCubeDefinition, []);
        if (serialized.Caption.IsNotEmpty() && serialized.Caption != domain.Caption && domain is not ISchemaPart)
            domain.Name = new LocalizableString(serialized.Caption);
        // A stored RefId always becomes the Guid, so references between parts survive the round
        // trip.
        if (serialized.RefId is { } refId)
            domain.Guid = refId;
        return domain;
    }
}
