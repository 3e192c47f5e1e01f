/*
 * Turns an expression template instance into an MDX object for the query that the shared
 * DomGenerator is building. GetMdx reads the template's WITH and SELECT text and fills default
 * field values. It then rewrites that text as strings in a fixed order: dimensionality markers,
 * optional-parameter brackets, guid-tagging of WITH names, pre-substitution tokens, each "@" field
 * value, the default field, and post-substitution tokens. Each of these steps also rewrites the
 * text held in NumericList fields. The WITH text is then parsed and each declaration is registered
 * on DomGen. The SELECT text is parsed and wrapped as needed, and may itself be declared in WITH
 * under a guid-based name that later calls reuse.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.DomGenerators;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Mdx;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using CoreResources = Pelvazo.Query.SystemResources;
using Member = Pelvazo.Mdx.MdxClass.Member;
using Tuple = Pelvazo.Mdx.MdxClass.Tuple;
using SetList = Pelvazo.Query.QueryParts.SetList;

namespace Pelvazo.Olap.Query;

public class ExpressionTemplateDomGenerator
{
    #region  Constants

    /// <summary>
    /// Finds WITH declarations: group 1 is a bare name after "member", "set" or "cell calculation"
    /// and before "as"; group 2 is a bracketed name before "as". For example, "member Foo as" gives
    /// group 1 "Foo", and "[My Member] as" gives group 2 "My Member".
    /// </summary>
    private static readonly Regex _guidInsertRegex =
        new(
            @"(?:member|set|cell calculation)\s*(?:(\w+?)\s*as)|(?:\[(.+)\]\s*as)",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

    private static readonly Regex _currentMemberTupleRegex =
        new(
            Regex.Escape(TemplateTokens.CurrentMemberTuple) + @"\((@\w*)\)",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

    /// <summary>
    /// Matches the filter tuple token as a whole word. It takes no argument, because the tuple is
    /// built from DomGen.Filters.
    /// </summary>
    private static readonly Regex _filterCurrentMemberTupleRegex =
        new(
            Regex.Escape(TemplateTokens.FilterCurrentTuple) + "\\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

    private static readonly Regex _defaultMemberTupleRegex =
        new(
            Regex.Escape(TemplateTokens.DefaultMemberTuple) + @"\((@\w*)\)",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

    private static readonly Regex _defaultMemberNonMeasuresTupleRegex =
        new(
            Regex.Escape(TemplateTokens.DefaultMemberNonMeasuresTuple) + @"\((@\w*)\)",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

    private static readonly Regex _currentMembersRegex =
        new(
            Regex.Escape(TemplateTokens.CurrentMembers) + @"\((@\w*)\)",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

    /// <summary>
    /// Captures the group name of an is-member-of token written in double quotes (group 1) or in
    /// single quotes (group 2).
    /// </summary>
    private static readonly Regex _isMemberOfRegex =
        new(
            Regex.Escape(TemplateTokens.IsMemberOf) + @"\((?:(?:""([^""]*)"")|(?:'([^']*)'))\)",
            RegexOptions.IgnoreCase);

    /// <summary>
    /// Matches the materialize token with its parenthesised argument. The DEPTH balancing group
    /// counts nested parentheses, so the match ends at the matching close parenthesis, and group 1
    /// holds the whole inner text. Pattern whitespace is ignored.
    /// </summary>
    private static readonly Regex _materializeRegex =
        new(
            Regex.Escape(TemplateTokens.Materialize) + @" \( (
                     (?>
                       [^()]+
              |
                       \( (?<DEPTH>)
       |
                       \) (?<-DEPTH>)
                   )*
                   (?(DEPTH)(?!))
      )\)
                  ",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline |
            RegexOptions.IgnorePatternWhitespace);

    #endregion

    /// <summary>
    /// Fills user parameters into the expression text, but only when the query is not
    /// parameterized.
    /// </summary>
    private readonly MdxUserParameterPopulator _userParameterPopulator;
    private readonly CurrentPeriodWithDynamicLevelMdxReplacer _currentPeriodWithDynamicLevelMdxReplacer;

    protected DomGenerator DomGen { get; }

    public ExpressionTemplateDomGenerator(DomGenerator domGenerator, MdxUserParameterPopulator userParameterPopulator)
    {
        _userParameterPopulator = userParameterPopulator;
        DomGen = domGenerator;
        // The replacer is bound to the cube definition of the generator given at construction, so
        // it cannot be switched to another cube later.
        _currentPeriodWithDynamicLevelMdxReplacer = new CurrentPeriodWithDynamicLevelMdxReplacer(DomGen.CubeDef);
    }

    /// <summary>
    /// Builds the MDX for one template instance, either a parsed SELECT expression or a reference
    /// to a calculated member declared in WITH. It adds WITH declarations to DomGen as a side
    /// effect. It may also change the instance's field values, because defaults are written back
    /// and NumericList texts are rewritten in place.
    /// </summary>
    internal IMdxObject GetMdx(
        TypedTemplateInstance typedTemplateInstance,
        [CanBeNull] IMdxObject defaultFieldMdx,
        IQueryPart defaultFieldQueryPart)
    {
        // In query diagnosis, a template that suppresses diagnosis is replaced by its hierarchy,
        // and no template text is processed.
        if (GetAlternateDiagnosisDom(typedTemplateInstance) is { } alternateDiagnosisMdx)
            return alternateDiagnosisMdx;

        // A Constant system template needs no parsing, so its default field value is returned as
        // an MDX string in invariant numeric form.
        if (typedTemplateInstance.IsSystemTemplate(CoreResources.Constant))
            return new MdxString(NumericFieldStringValue(typedTemplateInstance.DefaultFieldInstanceValue));

        // DeclareInWithIfRequired registers the guid once a member has been declared. Later calls
        // for the same instance then return a reference to it instead of generating the definition
        // again, unless inlining is on for this kind of template.
        if (DomGen.HasWithDefinition(typedTemplateInstance.Guid) && InlineNotRequired(typedTemplateInstance))
            return BuildTypedTemplateInstanceUniqueName(typedTemplateInstance);

        typedTemplateInstance.EnsureValid(defaultFieldMdx != null);

        var templateInstance = typedTemplateInstance.TemplateInstance;
        var withExpression = templateInstance.TemplateResource.ResourceForRead.WithExpression ?? string.Empty;
        var selectExpression = templateInstance.TemplateResource.ResourceForRead.SelectExpressionWithPrecedence ??
                               string.Empty;

        // NumericList fields and optional fields without a value receive their template default
        // here. A field whose default is null keeps its current value.
        foreach (var field in templateInstance.Fields.Where(
                     kv =>
                         kv.Value.FieldType == FieldType.NumericList ||
                         (kv.Value.Optional && typedTemplateInstance.GetIsFieldUnpopulated(kv.Key))))
        {
            if (GetFieldDefaultValue(field.Value) is { } defaultFieldValue)
                templateInstance.SetInstanceValue(field.Key, defaultFieldValue);
        }

        // The steps up to the field loop must run on the raw text. Each of them matches "@field"
        // names or template markers that field substitution would otherwise replace.
        ReplaceDimensionalityTemplateFunctionMarkers(
            ref withExpression,
            ref selectExpression,
            typedTemplateInstance,
            defaultFieldQueryPart);

        SubstituteOptionalParameterMdx(ref withExpression, ref selectExpression, typedTemplateInstance);

        InsertGuidIntoWithStatementUniqueNames(
            ref withExpression,
            ref selectExpression,
            typedTemplateInstance);

        var mdxPrinter = new MdxPrinter();

        // Each numeric wildcard field gets generated instance values, so those keys take part in
        // the substitution loop below.
        ZeroGeneratedFields(templateInstance);

        withExpression = PreSubstitutionReplaces(withExpression, typedTemplateInstance);
        selectExpression = PreSubstitutionReplaces(selectExpression, typedTemplateInstance);

        var numericTemplateInstance = typedTemplateInstance as NumericTemplateInstance;
        // A numeric template is turned into a calculated member only when members are not inlined.
        // That setting controls the infinite-recursion protection and the calculation order used
        // for formula fields.
        var convertFormulaToCalculatedMember =
            typedTemplateInstance.TemplateInstance.TemplateType == TemplateType.Numeric &&
            numericTemplateInstance != null && !DomGen.InlineMembers;

        var formulaModifiedForProtection = false;

        // Only keys starting with "@" are substituted. They are ordered by the enum value of their
        // field type, and keys without a field definition sort as NumericWildcard.
        foreach (var field in templateInstance.InstanceValues
                     .Where(kv => kv.Key.StartsWith("@", StringComparison.OrdinalIgnoreCase))
                     .OrderBy(kv => templateInstance.Fields.TryGetValue(kv.Key, out var f) ? f.FieldType : FieldType.NumericWildcard))
        {
            // The trailing \b prevents a key from matching the start of a longer key. For example,
            // "@F1" does not match inside "@F10", because the "0" after it is a word character.
            var fieldSubstituteRegex = new Regex(Regex.Escape(field.Key) + @"\b", RegexOptions.IgnoreCase);
            // A field is skipped when its key appears in neither expression nor in any NumericList
            // value, so no MDX is generated for it.
            if (!fieldSubstituteRegex.IsMatch(withExpression) &&
                !fieldSubstituteRegex.IsMatch(selectExpression) &&
                templateInstance.Fields.Where(kv => kv.Value.FieldType == FieldType.NumericList)
                    .None(kv => fieldSubstituteRegex.IsMatch((string)templateInstance.GetInstanceValue(kv.Key))))
            {
                continue;
            }
            
            mdxPrinter.ResetString();

            string substitution;

            if (field.Value is FormulaMember formulaMember)
            {
                // Protection is applied to a new Formula object built from the member's type,
                // components and axis filter, not to formulaMember.Formula itself.
                var infiniteRecursionProtectedFormula = new Formula(formulaMember.Formula.Type, formulaMember.Formula.Components)
                {
                    InfiniteRecursionProtectAxisFilter = formulaMember.Formula.InfiniteRecursionProtectAxisFilter
                };

                if (infiniteRecursionProtectedFormula.Components.Any())
                {
                    if (convertFormulaToCalculatedMember)
                    {
                        // The |= records whether any formula was changed. A true result forces the
                        // template into a WITH declaration later, in DeclareInWithIfRequired.
                        formulaModifiedForProtection |= DomGenerator.InfiniteRecursionProtectFormulaForHierarchy(infiniteRecursionProtectedFormula, 
                            DomGenerator.GetSafeSingleHierarchy(typedTemplateInstance.Dimensionality));
                    }

                    // When the switch is on, the order is the instance's resulting calculation
                    // order. When it is off, the order is the instance's CalculationOrder, used
                    // only if it is non-zero. In both cases the order is null unless the formula
                    // becomes a calculated member.
                    var ccOrder = CoreSwitch.CalculatedMemberCalculationOrderFromSingleNumeric.Enabled
                        ? (convertFormulaToCalculatedMember ? numericTemplateInstance!.ResultingCalculationOrder : null)
                        : (convertFormulaToCalculatedMember && numericTemplateInstance!.CalculationOrder != 0 ? numericTemplateInstance.CalculationOrder : null);
                    
                    // The scope passes the calculation order to the nested generation and is
                    // disposed as soon as the formula has been printed.
                    using (DomGen.NewDomGeneratorScope(calculatedMemberCalculationOrder: ccOrder))
                        DomGen.GetMdx(infiniteRecursionProtectedFormula).AcceptVisitor(mdxPrinter);

                    substitution = mdxPrinter.Result;
                }
                else
                {
                    substitution = string.Empty;
                }
            }
            else if (templateInstance.Fields.ContainsKey(field.Key) && templateInstance.Fields[field.Key].ContextTimeMember)
            {
                // Time context fields are resolved against the query's current time members, not
                // printed from the field's own value.
                substitution = GetTimeContextFieldObjectMdx(typedTemplateInstance, field.Key, (IMember)field.Value);
            }
            else if (field.Value is IQueryPart queryPart)
            {
                if (queryPart.IsCubeConcept)
                {
                    // Cube concepts are generated inside a scope that carries the query part,
                    // while other parts are generated in the current scope.
                    using (DomGen.NewDomGeneratorScope(queryPart: queryPart))
                        queryPart.Accept(DomGen).AcceptVisitor(mdxPrinter);
                }
                else
                {
                    queryPart.Accept(DomGen).AcceptVisitor(mdxPrinter);
                }

                substitution = mdxPrinter.Result;

                var fieldType = templateInstance.Fields.Get(field.Key)?.FieldType;

                // After it has been printed, a SetOfHierarchies field that holds the NullMember
                // system template is cleared from the instance.
                if (fieldType is FieldType.SetOfHierarchies && queryPart.IsSystemTemplate(CoreResources.NullMember))
                    templateInstance.ClearInstanceValue(field.Key);
            }
            else if (field.Value is bool booleanFieldValue)
            {
                substitution = booleanFieldValue ? "true" : "false";
            }
            else if (field.Value is string stringFieldValue)
            {
                // Quoted properties double each double quote in the value, so a"b becomes a""b and
                // stays valid inside a quoted MDX string.
                substitution = templateInstance.Fields[field.Key].QuotedProperty ? 
                    stringFieldValue.EscapeByDoubling("\"") : 
                    stringFieldValue;
            }
            else if (DomGen.ParameterizeQuery && typedTemplateInstance.HasTemplateField(field.Key))
            {
                // In a parameterized query, a template field value becomes a marker naming the
                // instance guid and key instead of a literal number.
                substitution = BuildParameterValueSubstitutionMarker(typedTemplateInstance, field.Key);
            }
            else
            {
                // Example: 2.50 prints as "2.5" and 3 prints as "3".
                substitution = NumericFieldStringValue(field.Value);
            }

            withExpression = fieldSubstituteRegex.Replace(withExpression, substitution);
            selectExpression = fieldSubstituteRegex.Replace(selectExpression, substitution);

            // NumericList values hold expression text that can reference other fields, so they get
            // the same substitution and are written back.
            foreach (var numericListField in templateInstance.Fields.Where(kv =>
                         kv.Value.FieldType == FieldType.NumericList))
            {
                string fieldName = numericListField.Key;
                var replacedFieldValue = (string)templateInstance.GetInstanceValue(fieldName);
                replacedFieldValue = fieldSubstituteRegex.Replace(replacedFieldValue, substitution);
                templateInstance.SetInstanceValue(fieldName, replacedFieldValue);
            }
        }

        // The default field name is replaced by plain string replacement, with no word boundary or
        // case folding, unlike the "@" fields above.
        if (templateInstance.DefaultField != null && defaultFieldMdx != null)
        {
            mdxPrinter.ResetString();

            defaultFieldMdx.AcceptVisitor(mdxPrinter);

            withExpression = withExpression.Replace(templateInstance.DefaultField, mdxPrinter.Result);
            selectExpression = selectExpression.Replace(templateInstance.DefaultField, mdxPrinter.Result);
        }

        // An OlapException with GroupDoesNotExist is handled only when a default field MDX exists,
        // which is then returned in place of the template. Every other exception is rethrown.
        try
        {
            withExpression = PostSubstitutionReplaces(withExpression, typedTemplateInstance, false);
            selectExpression = PostSubstitutionReplaces(selectExpression, typedTemplateInstance, true);
        }
        catch (OlapException ex)
        {
            if (ex.ErrorCode == OlapErrorCode.GroupDoesNotExist && defaultFieldMdx != null)
            {
                return defaultFieldMdx;
            }

            throw;
        }

        if (withExpression.IsNotEmpty())
        {
            // The WITH text is compiled as one list. Each entry is cast to WithExpression and its
            // name to Member, and then registered on DomGen.
            var list = (Pelvazo.Mdx.MdxClass.List)LoggingMdxParser.Compile(withExpression);

            foreach (WithExpression exp in list.ExpressionList)
            {
                DomGen.AddToDeclarationExpressions(exp.ExpressionType, ((Member)exp.Name), exp.WithStatementQuery, exp.Properties);
            }
        }

        if (selectExpression.IsNullOrEmpty())
        {
            // An empty SELECT expression produces a neutral value chosen by the template type.
            return GetTemplateDefaultMdxObject(templateInstance);
        }

        // The wrappers run in this order. In particular, dimensionality shifting happens before
        // the WITH declaration, so a declared member's body includes StripCalculatedMembers, and
        // time-context wrapping is applied last, around the member reference.
        IMdxObject selectExpressionObject = IfDiagnosingAxis(typedTemplateInstance, selectExpression);
        selectExpressionObject = WrapInOuterSetIfRequired(templateInstance, selectExpressionObject);
        selectExpressionObject = ShiftDimensionalityIfRequired(typedTemplateInstance, numericTemplateInstance, selectExpressionObject);
        selectExpressionObject = DeclareInWithIfRequired(typedTemplateInstance, templateInstance, numericTemplateInstance, formulaModifiedForProtection, selectExpressionObject);
        selectExpressionObject = WrapInTimeContextIfRequired(templateInstance, selectExpressionObject);
        
        return selectExpressionObject;
    }

    /// <summary>
    /// Returns null unless diagnosis is active and the template resource suppresses it. Single()
    /// throws unless the dimensionality has exactly one hierarchy.
    /// </summary>
    private IMdxObject GetAlternateDiagnosisDom(TypedTemplateInstance typedTemplateInstance)
    {
        if (DomGen.CurrentScope.QueryDiagnosis)
        {
            if (typedTemplateInstance.TemplateResource?.SuppressDiagnosis ?? false)
                return DomGen.Hierarchy(
                    new Hierarchy(typedTemplateInstance.Dimensionality.Single()));
        }
        
        return null;
    }

    private bool InlineNotRequired(TypedTemplateInstance typedTemplateInstance)
    {
        // && binds tighter than ||, so the result is true for a set when sets are not inlined, or
        // for a non-set when members are not inlined.
        return typedTemplateInstance is ISet && !DomGen.InlineSets || typedTemplateInstance is not ISet && !DomGen.InlineMembers;
    }

    /// <summary>
    /// The checks run in order: an explicit default value (as a string) unless it defaults to query
    /// measure groups, then the printed query measure group measures, then NullMember for
    /// SetOfHierarchies fields. Otherwise the result is null.
    /// </summary>
    private object GetFieldDefaultValue(ExpressionTemplateField expressionTemplateField)
    {
        if (expressionTemplateField is { DefaultToQueryMeasureGroups: false } && expressionTemplateField.DefaultValue is { HasValue: true })
            return expressionTemplateField.DefaultValue.Value.ToString();

        if (expressionTemplateField is { DefaultToQueryMeasureGroups: true })
            return DomGen.QueryMeasureGroupMeasures.Print();

        if (expressionTemplateField is { FieldType: FieldType.SetOfHierarchies })
            return SystemTemplate.NullMember;
        
        return null;
    }

    /// <summary>
    /// Converts through decimal using invariant culture and prints up to 15 decimals without
    /// trailing zeros. For example, 0.1000 prints as "0.1".
    /// </summary>
    public static string NumericFieldStringValue(object value)
    {
        return Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString(@"0.###############", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Expands dimensionality function markers in both expressions and in every NumericList field's
    /// text, using one marker generator for all of them.
    /// </summary>
    private void ReplaceDimensionalityTemplateFunctionMarkers(
        ref string withExpression,
        ref string selectExpression,
        TypedTemplateInstance typedTemplateInstance,
        IQueryPart defaultFieldQueryPart)
    {
        var markerGenerator = new DimensionalityTemplateFunctionMarkers(DomGen);

        withExpression = markerGenerator.ReplaceInExpression(withExpression, typedTemplateInstance,
            defaultFieldQueryPart);
        selectExpression = markerGenerator.ReplaceInExpression(selectExpression, typedTemplateInstance,
            defaultFieldQueryPart);

        foreach (var numericListField in typedTemplateInstance.Fields.Where(kv =>
                     kv.Value.FieldType == FieldType.NumericList))
        {
            typedTemplateInstance.SetInstanceValue(
                numericListField.Key,
                markerGenerator.ReplaceInExpression((string)typedTemplateInstance.GetInstanceValue(numericListField.Key), typedTemplateInstance, defaultFieldQueryPart));
        }
    }

    /// <summary>
    /// Resolves optional fields in the text. When a value is provided, the field stays; otherwise
    /// it becomes the substitute text. The substitute is empty except for time context fields,
    /// where it comes from the current time member.
    /// </summary>
    private void SubstituteOptionalParameterMdx(
        ref string withExpression,
        ref string selectExpression,
        TypedTemplateInstance typedTemplateInstance)
    {
        var templateInstance = typedTemplateInstance.TemplateInstance;

        foreach (var field in templateInstance.Fields)
        {
            // Matches an optional argument written as "[, @key]". For example, with @B unset,
            // "F(@A[, @B])" becomes "F(@A)"; with @B set it becomes "F(@A,@B)".
            var optionalReplaceRegex = new Regex(@"(\[,\s*" + Regex.Escape(field.Key) + @"\s*\])",
                RegexOptions.IgnoreCase);
            // This matches the key anywhere in the text, with no word boundary. When the value is
            // provided, each match is replaced by the key itself.
            var optionalFieldReplaceRegex = new Regex(Regex.Escape(field.Key), RegexOptions.IgnoreCase);
            // Required fields always count as provided.
            var valueProvided = !field.Value.Optional || typedTemplateInstance.InstanceValueProvided(field.Key);

            string substituteValue = string.Empty;

            if (!valueProvided && templateInstance.Fields[field.Key].ContextTimeMember)
            {
                IQueryPart currentTimeMemberQueryPart = QueryHelper.GetDefaultedCurrentTimeMemberQueryPart(
                    typedTemplateInstance,
                    DomGen.GetTimeHierarchyCurrentMembers(),
                    DomGen.GetTimeContextHierarchyProvided(typedTemplateInstance));
                
                if (currentTimeMemberQueryPart != null)
                {
                    // When parameterizing, the marker is used in place of the printed time member.
                    substituteValue = ParameterizeTimeContextMemberIfRequired(typedTemplateInstance, field.Key, null, currentTimeMemberQueryPart);

                    substituteValue ??= currentTimeMemberQueryPart.Accept(DomGen).Print();
                }
            }

            // The bracket form must be replaced before the bare key. Otherwise the key inside "[,
            // @key]" would be replaced first, and the bracket pattern would no longer match.
            withExpression = optionalReplaceRegex.Replace(withExpression, valueProvided ? "," + field.Key : substituteValue);
            withExpression = optionalFieldReplaceRegex.Replace(withExpression, valueProvided ? field.Key : substituteValue);

            selectExpression = optionalReplaceRegex.Replace(selectExpression, valueProvided ? "," + field.Key : substituteValue);
            selectExpression = optionalFieldReplaceRegex.Replace(selectExpression, valueProvided ? field.Key : substituteValue);

            foreach (var numericListField in templateInstance.Fields.Where(kv =>
                         kv.Value.FieldType == FieldType.NumericList))
            {
                string fieldName = numericListField.Key;
                var replacedFieldValue = (string)templateInstance.GetInstanceValue(fieldName);
                replacedFieldValue = optionalReplaceRegex.Replace(replacedFieldValue,
                    valueProvided ? "," + field.Key : substituteValue);
                replacedFieldValue =
                    optionalFieldReplaceRegex.Replace(replacedFieldValue,
                        valueProvided ? field.Key : substituteValue);
                templateInstance.SetInstanceValue(fieldName, replacedFieldValue);
            }
        }
    }

    /// <summary>
    /// Gives each WITH-declared name a suffix built from the instance guid, so that several
    /// instances of one template do not collide in the query's WITH clause. References to the name
    /// are renamed in both expressions and in the field texts.
    /// </summary>
    private static void InsertGuidIntoWithStatementUniqueNames(
        ref string withExpression,
        ref string selectExpression,
        TypedTemplateInstance typedTemplateInstance)
    {
        // catches & replaces references to withStatement objects

        var guidMarker = QueryConstants.PelvazoMemberMarker;
        var guid = typedTemplateInstance.Guid;

        var replacements = new Dictionary<Regex, string>();
        
        // Boundary templates use an empty marker and never get per-declaration guid variants.
        if (typedTemplateInstance.IsBoundaryTemplate())
        {
            guidMarker = string.Empty;
        }

        var insertCount = 0;
        var withDeclarations = _guidInsertRegex.Matches(withExpression).Cast<Match>();
        
        foreach (Match withDeclaration in withDeclarations)
        {
            var bracketsAlreadyInPlace = false;
            string uniqueName;

            if (withDeclaration.Groups[1].Success)
            {
                uniqueName = withDeclaration.Groups[1].Value;
            }
            else
            {
                bracketsAlreadyInPlace = true;
                uniqueName = withDeclaration.Groups[2].Value;
            }

            string replacementName;

            // Names that already carry a source query part guid are kept unchanged.
            if (uniqueName.SourceQueryPartGuid() == null)
            {
                // With more than one declaration, byte 3 of the guid is XORed with a running
                // counter, so each name gets its own guid. For example, the first declaration
                // flips bit 0 and the second flips bit 1. A single declaration uses the guid
                // unchanged.
                if (withDeclarations.Skip(1).Any() && !typedTemplateInstance.IsBoundaryTemplate())
                {
                    insertCount++;
                    byte[] guidbytes = guid.ToByteArray();
                    guidbytes[3] = (byte)(guidbytes[3] ^ insertCount);

                    replacementName = uniqueName + guidMarker + ":" + DomGenerator.ToBracketedString(new Guid(guidbytes));
                }
                else
                {
                    replacementName = uniqueName + guidMarker + ":" + DomGenerator.ToBracketedString(guid);
                }
            }
            else
            {
                replacementName = uniqueName;
            }

            // Bare names are wrapped in brackets, while names matched in bracketed form already
            // have them in the text.
            if (!bracketsAlreadyInPlace)
            {
                replacementName = "[" + replacementName + "]";
            }

            // The lookbehind skips names preceded by "@" or ".", so field keys and member paths
            // such as X.Foo are not renamed, and \b stops partial matches.
            var matchRegex = new Regex(@"(?<!(@|\.))" + Regex.Escape(uniqueName) + @"\b", RegexOptions.CultureInvariant);
            replacements.Add(matchRegex, replacementName);
            
            withExpression = matchRegex.Replace(withExpression, replacementName);
            selectExpression = matchRegex.Replace(selectExpression, replacementName);

            var templateInstance = typedTemplateInstance.TemplateInstance;

            if (templateInstance is not null)
            {
                // Only NumericList fields are rewritten here. An optional field whose value is
                // null is also selected, but the null check below skips it.
                var matchingFields = templateInstance.Fields.Where(kv => kv.Value.FieldType == FieldType.NumericList || (kv.Value.Optional && templateInstance.GetInstanceValue(kv.Key) == null));

                foreach (var field in matchingFields)
                {
                    if (templateInstance.GetInstanceValue(field.Key) is { } fieldValue)
                    {
                        templateInstance.SetInstanceValue(
                            field.Key,
                            matchRegex.Replace((string)fieldValue, replacementName));    
                    }
                }
            }
        }
    }

    private static void ZeroGeneratedFields([NotNull] ExpressionTemplateInstance templateInstance)
    {
        var fields = templateInstance.Fields.Where(@field => 
            @field.Value.FieldType is FieldType.NumericWildcard or FieldType.NumericDimensionalityWildcard);
        
        foreach (var f in fields)
        {
            for (var i = 1; i <= f.Value.MaximumGeneratedFields; i++)
            {
                var fieldName = f.Key + i;
                if (templateInstance.GetInstanceValue(fieldName) == null)
                {
                    templateInstance.SetInstanceValue(fieldName, 0);
                }
            }
        }
    }

    /// <summary>
    /// Expands tuple, drillthrough, current-period and date tokens before field substitution,
    /// because the tuple tokens name "@" fields whose instance values are looked up. Each token
    /// uses a plain string Replace of the matched text, so every occurrence of the same token is
    /// replaced at once.
    /// </summary>
    private string PreSubstitutionReplaces(
        string expression,
        TypedTemplateInstance typedTemplateInstance)
    {
        if (typedTemplateInstance == null)
            throw new ArgumentNullException(nameof(typedTemplateInstance));

        foreach (Match currentMemberTupleExpression in _currentMemberTupleRegex.Matches(expression))
        {
            // The field value must be an IQueryPart. For example, a dimensionality of [Time] and
            // [Product] gives "([Time].CurrentMember,[Product].CurrentMember)".
            var parameterHierarchyLevels = (IQueryPart)typedTemplateInstance.GetInstanceValue(currentMemberTupleExpression.Groups[1].Value);
            var replacementSubExpression =
                "(" +
                string.Join(",", parameterHierarchyLevels.Dimensionality.Select(hierarchy => hierarchy + ".CurrentMember")) +
                ")";

            expression = expression.Replace(currentMemberTupleExpression.Groups[0].Value, replacementSubExpression);
        }

        foreach (Match defaultMemberTupleExpression in _defaultMemberTupleRegex.Matches(expression))
        {
            var parameterHierarchyLevels = (IQueryPart)typedTemplateInstance.GetInstanceValue(
                defaultMemberTupleExpression.Groups[1].Value);
            var replacementSubExpression =
                "(" +
                string.Join(",", parameterHierarchyLevels.Dimensionality.Select(hierarchy => hierarchy + ".DefaultMember")) +
                ")";

            expression = expression.Replace(defaultMemberTupleExpression.Groups[0].Value, replacementSubExpression);
        }

        foreach (Match defaultMemberNonMeasuresTupleExpression in _defaultMemberNonMeasuresTupleRegex.Matches(expression))
        {
            var parameterHierarchyLevels =
                ((IQueryPart)typedTemplateInstance.GetInstanceValue(defaultMemberNonMeasuresTupleExpression.Groups[1].Value)).Dimensionality
                .Where(h => h != "[Measures]").ToList();

            // If the only hierarchy is [Measures], the whole expression becomes empty, not just
            // the token.
            if (parameterHierarchyLevels.None())
            {
                return string.Empty;
            }

            var replacementSubExpression =
                "(" +
                string.Join(",", parameterHierarchyLevels.Select(h => h + ".DefaultMember")) +
                ")";

            expression = expression.Replace(defaultMemberNonMeasuresTupleExpression.Groups[0].Value, replacementSubExpression);
        }

        foreach (Match drillthroughToken in QueryHelper.DrillthroughRegex.Matches(expression))
        {
            if (drillthroughToken.Groups[1].Value.IsNotEmpty())
            {
                // The instance value is keyed by the whole matched token text and must be a
                // SetList.
                var setList = (SetList)typedTemplateInstance.GetInstanceValue(drillthroughToken.Groups[0].Value);
                var replacementSubExpression = new MdxPrinter();

                setList.Accept(DomGen).AcceptVisitor(replacementSubExpression);

                expression = expression.Replace(drillthroughToken.Groups[0].Value, replacementSubExpression.Result);
            }
            else // if the drillthrough hierarchy is not filtered, it eliminates all tuples; so it always returns an empty set
            {
                expression = expression.Replace(drillthroughToken.Groups[0].Value, "{}");
            }
        }

        expression = _currentPeriodWithDynamicLevelMdxReplacer.ReplaceCurrentPeriodToken(
            expression, typedTemplateInstance);

        // A parameterized query keeps date, current-period and current-member values as markers,
        // while a non-parameterized query fills them in directly. Only the non-parameterized
        // branch populates user parameters.
        if (DomGen.ParameterizeQuery)
        {
            expression = MdxDateTimeParameterPopulator.Parameterize(expression);
            expression = CurrentPeriodMdxReplacer.Parameterize(expression);
            expression = ParameterizeCurrentMembers(expression, typedTemplateInstance);            
        }
        else
        {
            expression = DomGen.DateTimeParameterPopulator.Populate(expression);
            expression = DomGen.CurrentPeriodMdxReplacer.ReplaceInExpression(DomGen, expression, typedTemplateInstance);
            expression = _userParameterPopulator.Populate(expression);
            expression = ReplaceCurrentMembersToken(expression, typedTemplateInstance);
        }

        return expression;
    }

    /// <summary>
    /// Replaces each current-members token with a string from CurrentMembersBuilder. It then trims
    /// every leading and trailing parenthesis from the whole expression.
    /// </summary>
    private string ReplaceCurrentMembersToken(string expression, TypedTemplateInstance typedTemplateInstance)
    {
        if (_currentMembersRegex.IsMatch(expression))
        {
            var builder = new CurrentMembersBuilder(DomGen.Query, DomGen.Connection);

            expression = _currentMembersRegex.Replace(expression,
                match => builder.GetCurrentMembersString(typedTemplateInstance, match.Groups[1].Value));

            return expression.Trim('(', ')');
        }

        return expression;
    }

    /// <summary>
    /// Prints the MDX for a time context field. The field value is resolved against the current
    /// time members, and a parameter marker is used when ParameterizeTimeContextMemberIfRequired
    /// returns one.
    /// </summary>
    private string GetTimeContextFieldObjectMdx(
        TypedTemplateInstance typedTemplateInstance,
        string key,
        IMember fieldValue)
    {
        var timeContextQueryPart = QueryHelper.GetCurrentTimeMemberQueryPart(
            DomGen.CubeDef,
            fieldValue,
            DomGen.GetTimeHierarchyCurrentMembers(typedTemplateInstance),
            DomGen.MatchingTimeContextProvided);

        var parameterizedTimeContext = 
            ParameterizeTimeContextMemberIfRequired(typedTemplateInstance, key, fieldValue, timeContextQueryPart);
        
        return parameterizedTimeContext ?? timeContextQueryPart.Accept(DomGen).Print();
    }

    /// <summary>
    /// Returns a marker only for a parameterized query where the field is null or is a hierarchy
    /// without a current member applied, and the resolved part is a member query part. In every
    /// other case it returns null, so callers print the part instead.
    /// </summary>
    private string ParameterizeTimeContextMemberIfRequired(TypedTemplateInstance typedTemplateInstance, string key, IMember fieldValue, IQueryPart timeContextQueryPart)
    {
        var isHierarchy = fieldValue is Hierarchy && !fieldValue.HasCurrentMemberApplied();
        
        if (DomGen.ParameterizeQuery && (fieldValue == null || isHierarchy) && timeContextQueryPart is Pelvazo.Query.QueryParts.Member)
        {
            return BuildTimeContextParameterValueSubstitutionMarker(typedTemplateInstance, key);
        }
        
        return null;
    }

    private static string BuildTimeContextParameterValueSubstitutionMarker(TypedTemplateInstance typedTemplateInstance, string key)
    {
        // Produces "[ParameterSubstitutionMarker:" followed by the guid and the key with no
        // separator between them, and then "]".
        return string.Format("[{0}{1}{2}]", "ParameterSubstitutionMarker:", typedTemplateInstance.Guid, key);
    }

    private static string BuildParameterValueSubstitutionMarker(TypedTemplateInstance typedTemplateInstance, string key)
    {
        return string.Format("[{0}{1}{2}]", "QueryParameterSubstitutionMarker:", typedTemplateInstance.Guid, key);
    }

    /// <summary>
    /// Resolves tokens that need the finished text. Is-member-of tokens become "1=1" or "1=0" for
    /// the current user, a missing directory group raises an error, filter tuples are expanded from
    /// DomGen.Filters, and materialize wrappers are removed.
    /// </summary>
    protected virtual string PostSubstitutionReplaces(
        string expression,
        TypedTemplateInstance typedTemplateInstance,
        bool isSelectExpression)
    {
        foreach (Match isMemberOfExpression in _isMemberOfRegex.Matches(expression))
        {
            var groupName = isMemberOfExpression.Groups[1].Success
                ? isMemberOfExpression.Groups[1].Value
                : isMemberOfExpression.Groups[2].Value;

            // The directory search result is narrowed to a group whose name matches exactly,
            // ignoring case.
            var group = DirectoryAccessService.DirectoryAccess.FindGroupsByName(groupName).FirstOrDefault(g => g.Name.Equals(groupName, StringComparison.OrdinalIgnoreCase));

            if (group == null)
            {
                throw new LocalizedException("Group '" + groupName + "' does not exist in directory",
                    string.Format(GarmeFen.Resources.Query.QueryText.Error_GroupDoesNotExist, groupName),
                    Pelvazo.Query.QueryText.Error_Query);
            }
            
            var isMemberOf = DirectoryAccessService.DirectoryAccess.IsInGroup(User.CurrentUser, group);
            expression = expression.Replace(isMemberOfExpression.Groups[0].Value, isMemberOf ? "1=1" : "1=0");
        }
        
        if (typedTemplateInstance != null)
        {
            foreach (Match filterTupleExpression in _filterCurrentMemberTupleRegex.Matches(expression))
            {
                var filterCurrentTuple = string.Join(
                    ",",
                    DomGen.Filters.SelectMany(sl => sl.Dimensionality).Distinct().Where(h => h != "[Measures]")
                        .Select(hierarchy => hierarchy + ".CurrentMember"));

                // With no non-measure filter hierarchies, the token becomes "(Measures)".
                if (filterCurrentTuple.IsNullOrEmpty())
                {
                    filterCurrentTuple = "Measures";
                }

                expression = expression.Replace(filterTupleExpression.Groups[0].Value, "(" + filterCurrentTuple + ")");
            }
        }

        expression = UnwrapMaterializedSetMarker(expression);

        return expression;
    }

    /// <summary>
    /// Keeps only the inner text of each materialize token. For example, "&lt;token&gt;(Filter(S,
    /// (x)))" becomes "Filter(S, (x))".
    /// </summary>
    private static string UnwrapMaterializedSetMarker(string expression)
    {
        return _materializeRegex.Replace(expression, "$1");
    }

    /// <summary>
    /// Member templates give the [Measures] hierarchy, numeric templates give 0, string templates
    /// give the string "false", and any other type gives an empty set.
    /// </summary>
    private IMdxObject GetTemplateDefaultMdxObject(ExpressionTemplateInstance templateInstance)
    {
        switch (templateInstance.TemplateResource.ResourceForRead.Type)
        {
            case TemplateType.Member:
                return DomGen.Hierarchy(new Hierarchy("[Measures]"));
            case TemplateType.Numeric:
                return new Number("0");
            case TemplateType.String:
                return new MdxString("false");
        }

        return new MdxSet();
    }

    /// <summary>
    /// The opposite-axis post-order token is replaced by an empty set before parsing. A parse
    /// failure is rethrown as is for operator templates; for other templates it is wrapped in a
    /// diagnosis exception that carries the instance guid.
    /// </summary>
    private static IMdxObject IfDiagnosingAxis(TypedTemplateInstance typedTemplateInstance, string selectExpression)
    {
        selectExpression = selectExpression.Replace(TemplateTokens.OppositeAxisPostOrder, "{}");
        
        try
        {
            return LoggingMdxParser.Compile(selectExpression);
        }
        catch (MdxParseException parseException)
        {
            if (typedTemplateInstance is OperatorTemplateInstance)
                throw;

            throw new QueryPartDiagnosisException(
                typedTemplateInstance.Guid,
                "Parse failure in template \"" + typedTemplateInstance.Name.DefaultCultureValue + "\"",
                string.Format(GarmeFen.Resources.Query.QueryText.Error_ExpressionTemplateXContainsMalformedMdx_NoASResponse, typedTemplateInstance.Name.Value),
                Pelvazo.Query.QueryText.Error_Query,
                parseException);
        }
    }

    /// <summary>
    /// For set templates, a top-level MdxSet result is placed inside a further MdxSet.
    /// </summary>
    private static IMdxObject WrapInOuterSetIfRequired(
        ExpressionTemplateInstance templateInstance,
        IMdxObject selectExpressionObject)
    {
        if (templateInstance.TemplateResource.ResourceForRead.Type == TemplateType.Set && selectExpressionObject is MdxSet)
        {
            selectExpressionObject = new MdxSet().MdxObject(selectExpressionObject);
        }

        return selectExpressionObject;
    }

    /// <summary>
    /// When the first dynamic hierarchy differs from the template's single hierarchy, the
    /// expression is wrapped as StripCalculatedMembers of the Dimension function applied to that
    /// hierarchy's parsed unique name.
    /// </summary>
    private static IMdxObject ShiftDimensionalityIfRequired(
        TypedTemplateInstance typedTemplateInstance,
        NumericTemplateInstance numericTemplateInstance,
        IMdxObject selectExpressionObject)
    {
        if (numericTemplateInstance != null && numericTemplateInstance.DynamicDimensionality.Any() &&
            DomGenerator.GetSafeSingleHierarchy(numericTemplateInstance.Dimensionality) != numericTemplateInstance.DynamicDimensionality.FirstOrDefault())
        {
            var originalDimension = new MdxFunction(FunctionName.Dimension).PrefixMember(new Tuple().Member(new UniqueNameParser().Parse(
                DomGenerator.GetSafeSingleHierarchy(typedTemplateInstance.Dimensionality))));

            selectExpressionObject = new MdxFunction(FunctionName.StripCalculatedMembers).Parameter(originalDimension).Parameter(selectExpressionObject);
        }

        return selectExpressionObject;
    }

    /// <summary>
    /// Declares a non-inlined numeric template as a calculated member and returns a reference to
    /// it. This happens when the formula was protected against recursion or the template has a
    /// calculation order. Registering the guid makes later GetMdx calls return the reference
    /// directly.
    /// </summary>
    private IMdxObject DeclareInWithIfRequired(TypedTemplateInstance typedTemplateInstance, ExpressionTemplateInstance templateInstance, NumericTemplateInstance numericTemplateInstance, bool formulaModifiedForProtection, IMdxObject selectExpressionObject)
    {
        if (!DomGen.InlineMembers && (formulaModifiedForProtection || 
            typedTemplateInstance.TemplateInstance.TemplateType == TemplateType.Numeric &&
            (templateInstance.CalculationOrder != 0 || templateInstance.CustomCalculationOrder) &&
            numericTemplateInstance != null))
        {
            Member templateInstanceMemberName = BuildTypedTemplateInstanceUniqueName(typedTemplateInstance);
            // With a custom order, a non-zero numeric order is used first, then
            // DomGen.CalculationOrder, then the template's order. For example, custom with a
            // numeric order of 0, a DomGen order of null and a template order of 5 gives 5.
            var calculatedMemberCalculationOrder = templateInstance.CustomCalculationOrder ?
                (numericTemplateInstance.CalculationOrder == 0 ? DomGen.CalculationOrder ?? templateInstance.CalculationOrder : numericTemplateInstance.CalculationOrder) :
                templateInstance.CalculationOrder;

            List properties = DomGen.CreateCalculatedMemberProperties(numericTemplateInstance, calculatedMemberCalculationOrder);

            DomGen.AddWithDefinition(typedTemplateInstance.Guid);
            DomGen.AddToDeclarationExpressions(
                ExpressionType.CalculatedMember,
                templateInstanceMemberName,
                selectExpressionObject,
                properties);

            selectExpressionObject = templateInstanceMemberName;
        }

        return selectExpressionObject;
    }

    /// <summary>
    /// The name is the template's single hierarchy followed by the member marker with the bracketed
    /// instance guid. It is the same name that the early return in GetMdx uses.
    /// </summary>
    private static Member BuildTypedTemplateInstanceUniqueName(TypedTemplateInstance typedTemplateInstance)
    {
        var templateInstanceMemberName = new Member()
            .Dimension(DomGenerator.GetSafeSingleHierarchy(typedTemplateInstance.Dimensionality))
            .Dimension(QueryConstants.PelvazoMemberMarker, DomGenerator.ToBracketedString(typedTemplateInstance.Guid));

        return templateInstanceMemberName;
    }

    private IMdxObject WrapInTimeContextIfRequired(ExpressionTemplateInstance templateInstance, IMdxObject selectExpressionObject)
    {
        if (templateInstance.TemplateResource.ResourceForRead.RequiresTimeContext)
        {
            selectExpressionObject = WrapInTimeContext(selectExpressionObject);
        }
        
        return selectExpressionObject;
    }

    /// <summary>
    /// Sums the expression over a tuple of the current time members. With no time members the
    /// expression is returned unchanged.
    /// </summary>
    private IMdxObject WrapInTimeContext(IMdxObject selectExpressionObject)
    {
        var timeHierarchyCurrentMembers = DomGen.GetTimeHierarchyCurrentMembers(null, false);
        if (timeHierarchyCurrentMembers.Any())
        {
            var tuple = new Tuple();
            foreach (var value in timeHierarchyCurrentMembers.Values)
            {
                tuple.Member(((IQueryPart)value).Accept(DomGen));
            }

            selectExpressionObject = new MdxFunction(FunctionName.Sum).Parameter(tuple).Parameter(selectExpressionObject);
        }

        return selectExpressionObject;
    }
    
    #region CurrentMembers parameterizing
    
    private static string ParameterizeCurrentMembers(string expression, TypedTemplateInstance templateInstance)
    {
        return _currentMembersRegex.Replace(expression, 
            match => GenerateCurrentMemberSubstitutionMarker(match, templateInstance));
    }

    private static string GenerateCurrentMemberSubstitutionMarker(
        Match match, TypedTemplateInstance templateInstance)
    {
        return string.Format("[{0}({1}):{2}]",
            "CurrentMembersMarker",
            match.Groups[1].Value.TrimStart('@'),
            templateInstance.Guid);
    }
    
    #endregion
}
