/*
 * Defines an organization-level resource that holds an expression template: With and Select
 * expression text, a dictionary of named fields, and settings such as Type, OperatorType and
 * DefaultField. Most of the boolean properties are computed from DefaultFieldType, Type,
 * OperatorType and SelectionType. Their XML setters do nothing, so a deserialized value is always
 * replaced by the recomputed one. GenerateSearchMetadata copies these computed values into the
 * nested ExpressionTemplateProperties and appends them to the base metadata element. Validate
 * checks the expression text, and ApplyDefaults sets a starting Type and CalculationOrder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts.ExpressionTemplates;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace Pelvazo.Query.QueryParts
{
    [Serializable]
    [ResourceTypeInfo(typeof(ExpressionTemplateTypeInfo))]
    [ResourceGranularity(ResourceGranularity.Organization)]
    [PreviousTypeName("Pelvazo.Olap.Query.ExpressionTemplate, GarmeFen.Resources")]
    [PreviousTypeName("Pelvazo.Query.QueryParts.ExpressionTemplates.ExpressionTemplate, Pelvazo.Query")]
    public class ExpressionTemplate : Resource
    {
        public const string ExpressionTemplateTypeName = "ExpressionTemplate";

        /// <summary>
        /// Element name under which GenerateSearchMetadata appends the serialized
        /// ExpressionTemplateProperties.
        /// </summary>
        public const string ExpressionTemplatePropertiesElement = "ExpressionTemplateProperties";

        /// <summary>
        /// Flat snapshot of the template's search-relevant values, filled property by property in
        /// GenerateSearchMetadata, so a flag added here also needs an assignment there;
        /// RowsColumnsOnly receives ReferencesOppositeAxis.
        /// </summary>
        public class ExpressionTemplateProperties
        {
            public bool ReferenceTemplate { get; set; }

            public ToggleType ReferenceTemplateToggleType { get; set; }

            public string ReferenceTemplateToggleGroupId { get; set; }

            public FieldType DefaultFieldType { get; set; }

            public TemplateType TemplateType { get; set; }

            public string DefaultFieldDimensionType { get; set; }

            public bool SingleDimensionality { get; set; }

            public bool RowsColumnsOnly { get; set; }

            public bool VisibleInDimensionTree { get; set; }

            public bool FilterUnsafe { get; set; }

            public bool AttributeInColumn { get; set; }

            public bool NumericInNumeric { get; set; }

            public bool NumericInMember { get; set; }

            public bool NumericInTuple { get; set; }

            public bool NumericInSetList { get; set; }

            public bool BooleanInNumeric { get; set; }

            public bool BooleanInMember { get; set; }

            public bool BooleanInTuple { get; set; }

            public bool BooleanInSetList { get; set; }

            public bool MemberInNumeric { get; set; }

            public bool MemberInMember { get; set; }

            public bool MemberInTuple { get; set; }

            public bool MemberInSetList { get; set; }

            public bool MemberInCalculationSetList { get; set; }

            public bool SelectionType { get; set; }

            public bool SetInNumeric { get; set; }

            public bool SetInMember { get; set; }

            public bool SetInTuple { get; set; }

            public bool SetInSetList { get; set; }
        }

        /// <summary>
        /// Case-insensitive match for 'set' followed by a word or a bracketed name and then 'as',
        /// with optional whitespace between; for example 'SET MySet AS' and 'set [My Set] as' both
        /// match. Used only by FilterUnsafe, on WithExpression.
        /// </summary>
        private static readonly Regex FilterUnsafeRegex = new Regex("set\\s*(?:(\\w*?\\s*as)|(\\[.*?\\]\\s*as))", RegexOptions.IgnoreCase | RegexOptions.Compiled);

		//Checks for Sets or Members that require context being used inside of the Filter function.
		//As long as a context is applied (shown by the Current modifier being applied) it is okay to filter against those sets or members.
		private static readonly Regex UnaliasedFieldContextRegex = new Regex(@"(@\w+)\.Current", RegexOptions.IgnoreCase | RegexOptions.Compiled);

		public ExpressionTemplate() { }

        public LocalizableString AbbreviatedName { get; set; }

        public string WithExpression { get; set; }

        public string SelectExpression { get; set; }

        /// <summary>
        /// Wraps the select text by Type: Numeric and Boolean go in parentheses and Set in braces,
        /// so 'A + B' becomes '(A + B)' and 'X, Y' becomes '{X, Y}'; other types return
        /// SelectExpression unchanged. A null SelectExpression gives '()' or '{}' for the wrapped
        /// types, since string concatenation treats null as empty.
        /// </summary>
        public string SelectExpressionWithPrecedence
        {
            get
            {
                return Type switch
                {
                    TemplateType.Numeric or TemplateType.Boolean => "(" + SelectExpression + ")",
                    TemplateType.Set => "{" + SelectExpression + "}",
                    _                                         => SelectExpression,
                };
            }
        }

        public Guid DrillthroughAnalogueId { get; set; }

        public string DrillthroughAnalogueSelectionTypeSourceMember { get; set; }

        public bool IsContextAffectedSetOrMember { get; set; }

        public TemplateType Type { get; set; }

        public bool AlwaysPrompt { get; set; }

        public bool SelectionType { get; set; }

        public bool ReferenceTemplate { get; set; }

        public ToggleType ReferenceTemplateToggleType { get; set; }

        public string ReferenceTemplateToggleGroupId { get; set; }

        public int ReferenceOrder { get; set; }

        public bool IsHtml { get; set; }

        public bool VisibleInDimensionTree { get; set; }

        public bool SummaryOverLeaves { get; set; }

        public string FormatString { get; set; }

        public string FormatField { get; set; }

        public string DefaultField { get; set; }

        public string DimensionField { get; set; }

        public string SecondaryDimensionField { get; set; }

        public string DimensionOverrideField { get; set; }

        public bool OrderedSet { get; set; }

        public bool SuppressDiagnosis { get; set; }

        public bool NonDimensional { get; set; }

        [DefaultValue(0L)]
        public uint CalculationOrder { get; set; }
        public bool CustomCalculationOrder { get; set; }

        /// <summary>
        /// The list starts empty and the setter turns null into a new empty list, so readers need
        /// no null check.
        /// </summary>
        private SerializableUnknownTypeList<ExpectedError> _expectedErrors = new SerializableUnknownTypeList<ExpectedError>();
        public SerializableUnknownTypeList<ExpectedError> ExpectedErrors
        {
            get
            {
                return _expectedErrors;
            }
            set
            {
                _expectedErrors = value ?? new SerializableUnknownTypeList<ExpectedError>();
            }
        }

        public string DefaultCaptionTokenField { get; set; }

        public OperatorType OperatorType { get; set; }

        public bool TemplateField { get; set; }

        public CalculationFields CalculationFields { get; set; }

        public bool FormattingCalculation { get; set; }

        public bool SubCubeFilter { get; set; }

        public bool RequiresContext { get; set; }

        public bool RequiresTimeContext { get; set; }

        public bool StaticSet { get; set; }

        public bool StaticMember { get; set; }

        public bool DynamicSet { get; set; }

        public TimeAttributeType TimeAttributeType { get; set; }

        /// <summary>
        /// Backing dictionary shared by Fields, used for XML, and TemplateFields, used by code;
        /// assigning Fields replaces what TemplateFields returns.
        /// </summary>
        private SerializableDictionary<string, ExpressionTemplateField> _fields = new SerializableDictionary<string, ExpressionTemplateField>();
        public SerializableDictionary<string, ExpressionTemplateField> Fields
        {
            [ForXmlSerializationOnly]
            get
            {
                return _fields;
            }
            [ForXmlSerializationOnly]
            set
            {
                _fields = value;
            }
        }

        /// <summary>
        /// Same dictionary as Fields, exposed for code use. Its indexer throws for a key that is
        /// absent.
        /// </summary>
        [XmlIgnore]
        public IDictionary<string, ExpressionTemplateField> TemplateFields => _fields;

        public FieldType DefaultFieldType
        {
            // A DefaultField that is missing from the dictionary, or present with a null value,
            // gives FieldType.None.
            get => !DefaultField.IsNotEmpty() || TemplateFields.Get(DefaultField) == null ? FieldType.None : TemplateFields.Get(DefaultField).FieldType;
            // The setter ignores its value: the type is always derived from the field named by
            // DefaultField, so the serialized value is output only.
            [ForXmlSerializationOnly]
            set { }
        }

        /// <summary>
        /// Same lookup as DefaultFieldType, returning the field's Name or LocalizableString.Empty.
        /// </summary>
        public LocalizableString DefaultFieldName => !DefaultField.IsNotEmpty() || TemplateFields.Get(DefaultField) == null ? LocalizableString.Empty : TemplateFields.Get(DefaultField).Name;

        /// <summary>
        /// A missing or null default field gives string.Empty rather than null.
        /// </summary>
        public string DefaultFieldDimensionType
        {
            get => !DefaultField.IsNotEmpty() || TemplateFields.Get(DefaultField) == null ? string.Empty : TemplateFields.Get(DefaultField).DimensionType;
            [ForXmlSerializationOnly]
            set { }
        }

        /// <summary>
        /// False when DefaultField is empty, absent from the dictionary, or maps to null.
        /// </summary>
        public bool SingleDimensionality
        {
            get => DefaultField.IsNotEmpty() && (TemplateFields.Get(DefaultField)?.SingleDimensionality ?? false);
            [ForXmlSerializationOnly]
            set {}
        }

        /// <summary>
        /// True if any field in the dictionary is marked ContextTimeMember; an empty dictionary
        /// gives false.
        /// </summary>
        public bool FieldRequiresTimeContext => TemplateFields.Any(f => f.Value.ContextTimeMember);

		/// <summary>
		/// Serialized under the element name RowsColumnsOnly. True when either WithExpression or
		/// SelectExpression contains the TemplateTokens.OppositeAxis token; &amp;&amp; binds
		/// tighter than ||, so each expression is tested on its own.
		/// </summary>
		[XmlElement("RowsColumnsOnly")]
        public bool ReferencesOppositeAxis
        {
            get => WithExpression.IsNotEmpty() && (WithExpression.Contains(TemplateTokens.OppositeAxis)) || SelectExpression.IsNotEmpty() && (SelectExpression.Contains(TemplateTokens.OppositeAxis));
            [ForXmlSerializationOnly]
            set {}
        }

        /// <summary>
        /// Same test with the OppositeAxisPostOrder token; XmlIgnore keeps it out of serialization,
        /// and it is not part of the search metadata.
        /// </summary>
        [XmlIgnore]
        public bool ReferencesOppositeAxisPostOrder => WithExpression.IsNotEmpty() && (WithExpression.Contains(TemplateTokens.OppositeAxisPostOrder)) || SelectExpression.IsNotEmpty() && (SelectExpression.Contains(TemplateTokens.OppositeAxisPostOrder));

        /// <summary>
        /// Looks only at WithExpression, so a template whose select text alone contains a set alias
        /// is not flagged.
        /// </summary>
        public bool FilterUnsafe
        {
            get => WithExpression.IsNotEmpty() && FilterUnsafeRegex.IsMatch(WithExpression);
            [ForXmlSerializationOnly]
            set { }
        }

        /// <summary>
        /// True only for a Column template marked ReferenceTemplate whose default field is a
        /// DimensionAttribute.
        /// </summary>
        public bool AttributeInColumn
        {
            get => DefaultFieldType == FieldType.DimensionAttribute && Type == TemplateType.Column && ReferenceTemplate;
            [ForXmlSerializationOnly]
            set { }
        }

        /// <summary>
        /// The compatibility flags below pair the default field type with the template Type. Here a
        /// Numeric field in a Numeric or Boolean template qualifies, and so does any Operator
        /// template with a Numeric OperatorType, whatever its default field.
        /// </summary>
        public bool NumericInNumeric
        {
            get => DefaultFieldType == FieldType.Numeric && (Type == TemplateType.Numeric || Type == TemplateType.Boolean) || Type == TemplateType.Operator && OperatorType == OperatorType.Numeric;
            [ForXmlSerializationOnly]
            set { }
        }

        public bool NumericInMember
        {
            get => DefaultFieldType == FieldType.Numeric && Type == TemplateType.Member;
            [ForXmlSerializationOnly]
            set { }
        }

        /// <summary>
        /// Includes NumericInMember, so a Numeric field in a Member template is also true here.
        /// </summary>
        public bool NumericInTuple
        {
            get => DefaultFieldType == FieldType.Numeric && Type == TemplateType.Tuple || NumericInMember;
            [ForXmlSerializationOnly]
            set { }
        }

        /// <summary>
        /// Like NumericInNumeric, but the second accepted template type is Set instead of Boolean.
        /// </summary>
        public bool NumericInSetList
        {
            get => DefaultFieldType == FieldType.Numeric && (Type == TemplateType.Numeric || Type == TemplateType.Set) || Type == TemplateType.Operator && OperatorType == OperatorType.Numeric;
            [ForXmlSerializationOnly]
            set { }
        }

        public bool BooleanInNumeric
        {
            get => DefaultFieldType == FieldType.Boolean && Type == TemplateType.Numeric || DefaultFieldType == FieldType.Boolean && Type == TemplateType.Boolean;
            [ForXmlSerializationOnly]
            set { }
        }

        public bool BooleanInMember
        {
            get => DefaultFieldType == FieldType.Boolean && Type == TemplateType.Member;
            [ForXmlSerializationOnly]
            set { }
        }

        /// <summary>
        /// Includes BooleanInMember, so a Boolean field in a Member template is also true here.
        /// </summary>
        public bool BooleanInTuple
        {
            get => DefaultFieldType == FieldType.Boolean && Type == TemplateType.Tuple || BooleanInMember;
            [ForXmlSerializationOnly]
            set { }
        }

        public bool BooleanInSetList
        {
            get => DefaultFieldType == FieldType.Boolean && Type == TemplateType.Set;
            [ForXmlSerializationOnly]
            set {}
        }

        /// <summary>
        /// Three cases joined by ||: a Member field in a Numeric, Boolean or Member template; a
        /// Numeric field in a Numeric or Boolean template; or a numeric Operator template. For
        /// example, DefaultFieldType Member with Type Member gives true here and also in
        /// MemberInMember, MemberInTuple and MemberInSetList.
        /// </summary>
        public bool MemberInNumeric
        {
            get => DefaultFieldType == FieldType.Member && (Type == TemplateType.Numeric || Type == TemplateType.Boolean || Type == TemplateType.Member) || DefaultFieldType == FieldType.Numeric && (Type == TemplateType.Numeric || Type == TemplateType.Boolean) || Type == TemplateType.Operator && OperatorType == OperatorType.Numeric;
            [ForXmlSerializationOnly]
            set { }
        }

        public bool MemberInMember
        {
            get => DefaultFieldType == FieldType.Member && Type == TemplateType.Member;
            [ForXmlSerializationOnly]
            set { }
        }

        /// <summary>
        /// A Tuple-typed default field in a Member or Tuple template also counts, and
        /// MemberInMember is folded in.
        /// </summary>
        public bool MemberInTuple
        {
            get => DefaultFieldType == FieldType.Member && Type == TemplateType.Tuple || DefaultFieldType == FieldType.Tuple && (Type == TemplateType.Member || Type == TemplateType.Tuple) || MemberInMember;
            [ForXmlSerializationOnly]
            set { }
        }

        /// <summary>
        /// A SetList field counts only in a Set template with SelectionType set. NumericInSetList
        /// is folded in, so a Numeric field in a Numeric template is also true here.
        /// </summary>
        public bool MemberInSetList
        {
            get => DefaultFieldType == FieldType.Member && (Type == TemplateType.Boolean || Type == TemplateType.Member || Type == TemplateType.Set) || SelectionType && DefaultFieldType == FieldType.SetList && Type == TemplateType.Set || Type == TemplateType.Operator && OperatorType == OperatorType.Numeric || NumericInSetList;
            [ForXmlSerializationOnly]
            set { }
        }

        public bool MemberInCalculationSetList
        {
            get => DefaultFieldType == FieldType.Member && Type == TemplateType.CalculationSet;
            [ForXmlSerializationOnly]
            set { }
        }

        /// <summary>
        /// The SetIn flags build on each other: SetInNumeric and SetInTuple include SetInMember,
        /// and SetInSetList includes all three, so a SetList field in a Member template makes all
        /// four true.
        /// </summary>
        public bool SetInNumeric
        {
            get => DefaultFieldType == FieldType.SetList && (Type == TemplateType.Numeric || Type == TemplateType.Boolean) || SetInMember;
            [ForXmlSerializationOnly]
            set { }
        }

        public bool SetInMember
        {
            get => DefaultFieldType == FieldType.SetList && Type == TemplateType.Member;
            [ForXmlSerializationOnly]
            set { }
        }

        public bool SetInTuple
        {
            get => DefaultFieldType == FieldType.SetList && Type == TemplateType.Tuple || SetInMember;
            [ForXmlSerializationOnly]
            set { }
        }

        public bool SetInSetList
        {
            get => DefaultFieldType == FieldType.SetList && Type == TemplateType.Set || SetInNumeric || SetInMember || SetInTuple;
            [ForXmlSerializationOnly]
            set { }
        }

        /// <summary>
        /// Accepts Member, SetList, Calculation and CalculationSetList; any other field type,
        /// Numeric included, returns false.
        /// </summary>
        public static bool IsValidDefaultFieldType(FieldType fieldType)
        {
            return fieldType == FieldType.Member || IsFormula(fieldType) || fieldType == FieldType.SetList;
        }

        private static bool IsFormula(FieldType fieldType)
        {
            return fieldType == FieldType.Calculation || fieldType == FieldType.CalculationSetList;
        }

        /// <summary>
        /// Base defaults run first and Type and CalculationOrder are set afterwards, so a new
        /// template starts as Numeric with calculation order 3000 whatever the base call set for
        /// these two.
        /// </summary>
        public override void ApplyDefaults(IOrganizationScopedProfile userProfile, object args)
        {
            base.ApplyDefaults(userProfile, args);

            Type = TemplateType.Numeric;
            CalculationOrder = 3000;
        }

        /// <summary>
        /// Base validation runs first. Each check throws InvalidResourceStateException carrying a
        /// fixed English message and a localized one with the keyword filled in.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            // Leading whitespace is ignored and the test is a case-insensitive prefix check, so '
            // SELECT x' fails, as does any text whose first word begins with 'select', such as
            // 'Selected'.
            if (SelectExpression.IsNotEmpty() && SelectExpression.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidResourceStateException("Select expression cannot contain the \"select\" keyword", string.Format(CultureInfo.InvariantCulture, ExpressionTemplateText.Message_CannotContainSelect, "select"));
            }

            // Same prefix rule for WithExpression and the keyword 'with'.
            if (WithExpression.IsNotEmpty() && WithExpression.TrimStart().StartsWith("with", StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidResourceStateException("With expression cannot contain the \"with\" keyword", string.Format(CultureInfo.InvariantCulture, ExpressionTemplateText.Message_CannotContainWith, "with"));
            }

            // Both expressions are scanned, and one offending reference in either is enough to
            // throw.
            if (ExpressionContainsUnaliasedSetContext(WithExpression) || ExpressionContainsUnaliasedSetContext(SelectExpression))
            {
                throw new InvalidResourceStateException("Expression contains unaliased set contexts",  ExpressionTemplateText.Message_SetsThatRequireContextMustBeAliased);
            }
        }

        private bool ExpressionContainsUnaliasedSetContext(string expression)
        {
            if (expression.IsNotEmpty())
            {
                foreach (Match match in UnaliasedFieldContextRegex.Matches(expression))
                {
                    // Group 1 keeps the leading '@', so '@Period.Current' looks up the key
                    // '@Period'.
                    var expressionTemplateName = match.Groups[1].Value;

                    var templateField = TemplateFields.Get(expressionTemplateName);

                    if (templateField?.FieldType is FieldType.SetList or FieldType.Level or FieldType.MeasureGroup or FieldType.ReferenceSet or FieldType.CalculationSetList or FieldType.MdxExpression)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Each value is read at call time, so computed flags reflect the current Type,
        /// DefaultField and Fields rather than anything assigned through their no-op setters.
        /// </summary>
        public override XElement GenerateSearchMetadata()
        {
            var properties = new ExpressionTemplateProperties
            {
                ReferenceTemplate = ReferenceTemplate,
                ReferenceTemplateToggleGroupId = ReferenceTemplateToggleGroupId,
                ReferenceTemplateToggleType = ReferenceTemplateToggleType,
                DefaultFieldType = DefaultFieldType,
                TemplateType = Type,
                DefaultFieldDimensionType = DefaultFieldDimensionType,
                SingleDimensionality = SingleDimensionality,
                RowsColumnsOnly = ReferencesOppositeAxis,
                VisibleInDimensionTree = VisibleInDimensionTree,
                FilterUnsafe = FilterUnsafe,
                AttributeInColumn = AttributeInColumn,
                NumericInNumeric = NumericInNumeric,
                NumericInMember = NumericInMember,
                NumericInTuple = NumericInTuple,
                NumericInSetList = NumericInSetList,
                BooleanInNumeric = BooleanInNumeric,
                BooleanInMember = BooleanInMember,
                BooleanInTuple = BooleanInTuple,
                BooleanInSetList = BooleanInSetList,
                MemberInNumeric = MemberInNumeric,
                MemberInMember = MemberInMember,
                MemberInTuple = MemberInTuple,
                MemberInSetList = MemberInSetList,
                MemberInCalculationSetList = MemberInCalculationSetList,
                SelectionType = SelectionType,
                SetInNumeric = SetInNumeric,
                SetInMember = SetInMember,
                SetInTuple = SetInTuple,
                SetInSetList = SetInSetList
            };

            // The snapshot is serialized with the resource serializer namespaces and added to the
            // base metadata under ExpressionTemplatePropertiesElement.
            return base.GenerateSearchMetadata().AddSerializedNode(properties, ResourceXml.ResourceSerializerNamespaces, ExpressionTemplatePropertiesElement);
        }
    }
}
