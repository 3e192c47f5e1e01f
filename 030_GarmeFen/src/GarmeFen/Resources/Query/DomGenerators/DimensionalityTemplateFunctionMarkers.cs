/*
 * Rewrites hierarchy-function markers inside a template expression into MDX text. A compiled regex
 * finds each marker with its `@` parameter and an optional `.Word` suffix. For each match,
 * GetQueryPart resolves the parameter to a query part, switching to the current time member when
 * the field is flagged ContextTimeMember. The first non-measures hierarchy of that part then
 * either gets the suffix back or, when the suffix names a TimeAttributeType, is replaced by the
 * matching level's unique name. If the cube has no such level, the result is an MDX error-code
 * call instead.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Pelvazo.Collections;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;

namespace GarmeFen.Resources.Query.DomGenerators;

public class DimensionalityTemplateFunctionMarkers
{
    /// <summary>
    /// Group 2 is the `@` parameter, group 3 the whole `.Word` suffix including its period, and
    /// group 4 the word alone; matching ignores case.
    /// </summary>
    private static readonly Regex HierarchyRegex = new($@"({Regex.Escape(TemplateTokens.Hierarchy)}\((@\w*)\))(\.([\w]+))?", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);
    private readonly DomGenerator _domGenerator;

    public DimensionalityTemplateFunctionMarkers(DomGenerator domGen) => _domGenerator = domGen;

    /// <summary>
    /// Each match is rewritten separately, so an expression can hold several markers that point to
    /// different parameters.
    /// </summary>
    public string ReplaceInExpression(string expression, TypedTemplateInstance typedTemplateInstance, IQueryPart defaultFieldQueryPart)
    {
        return HierarchyRegex.Replace(expression, match =>
                                      {
                                          var fullMatch = match.Groups[0].Value;
                                          var hierarchy = match.Groups[2].Value;
                                          var token = match.Groups[3].Value;
                                          var bonusFunction = match.Groups[4].Value;
                                          var hierarchyReplacement = GetHierarchyReplacement(expression, typedTemplateInstance, defaultFieldQueryPart, hierarchy, token, bonusFunction);
                                          // The returned text takes the place of the whole match,
                                          // suffix included.
                                          return new Regex(Regex.Escape(fullMatch)).Replace(fullMatch, hierarchyReplacement);
                                      });
    }

    /// <summary>
    /// The suffix is passed twice, once with its period as the wrapper token and once without it as
    /// the time-attribute token.
    /// </summary>
    private string GetHierarchyReplacement(string expression, TypedTemplateInstance typedTemplateInstance,
                                           IQueryPart defaultFieldQueryPart, string parameterToken,
                                           string timeAttributeWrapperToken, string timeAttributeToken)
    {
        var queryPart = GetQueryPart(typedTemplateInstance, defaultFieldQueryPart, parameterToken);
        // An unresolved parameter becomes the literal MDX `null` in the expression.
        if (queryPart == null)
            return "null";
        // An empty dimensionality, or one holding only `[Measures]`, falls back to `[Measures]`.
        var hierarchy = queryPart.Dimensionality.FirstOrDefault(h => h != "[Measures]") ?? "[Measures]";
        if (GetTimeAttributeType(timeAttributeToken) is not { } attributeType)
            return hierarchy + timeAttributeWrapperToken;
        return GetTimeAttributeReplacement(hierarchy, attributeType);
    }

    /// <summary>
    /// When the cube has no level of this attribute type on the hierarchy, the null unique name
    /// falls through to the error expression.
    /// </summary>
    private string GetTimeAttributeReplacement(string hierarchy, TimeAttributeType attributeType) =>
        ((IUniqueNameCubeObject?)_domGenerator.CubeDef.GetLevel(hierarchy, attributeType))?.UniqueName
     ?? GetErrorMessage(hierarchy, attributeType);

    /// <summary>
    /// An empty or unparsable token yields null, which keeps the suffix as plain text.
    /// </summary>
    private static TimeAttributeType? GetTimeAttributeType(string timeAttributeToken) =>
        timeAttributeToken.IsNotEmpty()
     && EnumExtensions.TryParseEnum<TimeAttributeType>(timeAttributeToken, out var val)
            ? val
            : null;

    private string GetErrorMessage(string hierarchy, TimeAttributeType attributeType)
    {
        // The caption comes from the cube hierarchy's name when the cube knows the hierarchy, and
        // otherwise from the unique name trimmed to its last part.
        var hierarchyByName = _domGenerator.CubeDef.GetHierarchy(hierarchy);
        var hierarchyName = hierarchyByName == null
            ? UniqueNameHelper.TrimToName(hierarchy)
            : _domGenerator.CubeDef.GetHierarchy(hierarchy).Name;
        var errorText = string.Format(QueryText.Error_TimeAttributeNotFound, attributeType.ToString(), hierarchyName);
        // The message is double-quoted and prefixed with `PelvazoPassThroughErrorCode:` inside a
        // printed error-code MDX function, so the failure is carried in the generated query text.
        return new MdxFunction(FunctionName.SpecifyErrorCodeMembersSets).Parameter(DomGeneratorHelper.AsDoubleQuotedExpression("PelvazoPassThroughErrorCode:" + errorText)).Print();
    }

    private IQueryPart? GetQueryPart(TypedTemplateInstance typedTemplateInstance, IQueryPart defaultFieldQueryPart, string parameterToken)
    {
        // An instance value that is not an IQueryPart, or that is missing, falls back to the
        // default field part.
        var queryPart = typedTemplateInstance.GetInstanceValue(parameterToken) as IQueryPart ?? defaultFieldQueryPart;
        if (typedTemplateInstance.Fields[parameterToken].ContextTimeMember)
            return queryPart == null
                ? QueryHelper.GetDefaultedCurrentTimeMemberQueryPart(typedTemplateInstance, _domGenerator.GetTimeHierarchyCurrentMembers(typedTemplateInstance), _domGenerator.GetTimeContextHierarchyProvided(typedTemplateInstance))
                : QueryHelper.GetCurrentTimeMemberQueryPart(_domGenerator.CubeDef, (IMember)queryPart, _domGenerator.GetTimeHierarchyCurrentMembers(typedTemplateInstance), _domGenerator.MatchingTimeContextProvided);
        return queryPart;
    }
}
