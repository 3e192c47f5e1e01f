/*
 * Builds a multi-line, human-readable description of one query part by concatenating sections: its
 * own refreshed description, applied reference templates, dimensions and hierarchies, measure
 * group and display folder, level captions and member captions. Each section builder returns
 * either an empty string or text that starts with "\n", so the sections are appended in order and
 * the final trim removes the stray outer newlines. The cube definition is optional; without it,
 * lookups return nothing or fall back to unique names.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections.Generic;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Query.QueryParts;

/// <summary>
/// Non-dynamic entries are captioned from ResolvedHierarchy; the attribute tells nullable analysis
/// that PreferredHierarchyOrToken is non-null whenever IsDynamic is true.
/// </summary>
public record HierarchyDynamism(string ResolvedHierarchy, [property: MemberNotNullWhen(true, nameof(HierarchyDynamism.PreferredHierarchyOrToken))] bool IsDynamic, string? PreferredHierarchyOrToken = null);

public class QueryPartDescriptionBuilder
{
    private IQueryPart _queryPart;

    private readonly ICubeDefinition? _cubeDefinition;
    private readonly IMdxQuery? _query;

    public QueryPartDescriptionBuilder(IQueryPart queryPart, ICubeDefinition? cubeDef, IMdxQuery query)
    {
        _queryPart       = queryPart;
        _cubeDefinition  = cubeDef;
        _query           = query;
    }

    public string BuildDescription()
    {
        // The refresh has to run before Description is read below, and only happens when a cube
        // definition is available.
        if (_cubeDefinition != null)
            _queryPart.UpdateDescription(_cubeDefinition, _query?.QueryParts);

        var sb = new System.Text.StringBuilder();

        if (_queryPart.Description != null)
            sb.Append(_queryPart.Description.Value + "\n");

        sb.Append(BuildReferenceTemplatesDescription());

        sb.Append(BuildDimensionalityDescription());

        sb.Append(BuildMeasureGroupDescription());
        
        sb.Append(BuildLevelCaptionsDescription());

        sb.Append(BuildMemberCaptionsDescription());

        var result = sb.ToString();
        // Only newlines are trimmed, so a missing Description drops the first section's leading
        // "\n". For example, Description "Sales" with no sections gives "Sales\n", which is
        // returned as "Sales".
        return result.Trim(['\n']);
    }

    private string BuildMemberCaptionsDescription()
    {
        var captions = GetMemberCaptions(_queryPart).ToArray();
        if (captions.Any())
        {
            // OrPlural chooses the label by count. Member captions are not de-duplicated, unlike
            // level captions.
            return
                "\n"
              + QueryPartText.Label_Member_Single.OrPlural(QueryPartText.Label_Member_Plural, captions.Length) + ": "
              + string.Join(", ", captions);
        }
        else
            return string.Empty;
    }

    private string BuildLevelCaptionsDescription()
    {
        var captions = GetLevelCaptions(_queryPart).ToArray();
        if (captions.Any())
        {
            return 
                "\n" + 
                QueryPartText.Label_Level_Single.OrPlural(QueryPartText.Label_Level_Plural, captions.Length) + ": " +
                string.Join(", ", captions.Distinct());
        }
        else
            return string.Empty; 
    }

    private string BuildMeasureGroupDescription()
    {
        string result = string.Empty;

        IQueryPart unwrappedQueryPart = UnwrapSetComponentContainerSet();

        // If the query part queries a specific measure or the default measure
        // then show the corresponding measure group and display folder. 
        // This gives users of queries an idea of what is being queried, in terms 
        // they are already familiar with (Analysis Services clients).
        IPelvazoMeasure? measureObj = null;
        // A specific Measure is looked up by unique name. The "[Measures]" hierarchy itself stands
        // for the cube's default measure; if both checks match, the default measure wins.
        if (unwrappedQueryPart is Measure measure)
            measureObj = _cubeDefinition?.GetMeasure(measure.UniqueName);
        if (unwrappedQueryPart is Hierarchy hierarchy && (hierarchy.UniqueName == "[Measures]"))
            measureObj = _cubeDefinition?.DefaultMeasure;

        if (measureObj != null)
        {
            // The measure group name is wrapped as a MeasureGroup query part so that its caption
            // resolves through the same QueryPart.GetCaption path as other parts.
            var measureGroupObj = new MeasureGroup(measureObj.MeasureGroup);
            result
              += "\n"
              + QueryPartText.Label_MeasureGroup
              + ": "
              + QueryPart.GetCaption(measureGroupObj, _cubeDefinition, _query);

            // The display folder line is added only when the measure has a non-empty folder.
            if (measureObj.DisplayFolder.IsNotEmpty())
                result
                  += "\n" 
                  + QueryPartText.Label_DisplayFolder
                  + ": "
                  + measureObj.DisplayFolder;
        }

        return result;
    }

    private string BuildDimensionalityDescription()
    {
        string result = string.Empty;

        var queryPart = QueryPartForDimensionality();
        // An empty dimensionality omits both the dimension and the hierarchy lines.
        if (queryPart.Dimensionality.Any())
        {
            var dimensionCaptions = DimensionalityCaptions(queryPart, DimensionCaption);
            result += 
                "\n" + 
                QueryPartText.Label_Dimension_Single.OrPlural(QueryPartText.Label_Dimension_Plural, dimensionCaptions.Count) + ": " +
                string.Join(", ", dimensionCaptions);

            var hierarchyCaptions = DimensionalityCaptions(queryPart, HierarchyCaption);
            result +=
                "\n" +
                QueryPartText.Label_Hierarchy_Single.OrPlural(QueryPartText.Label_Hierarchy_Plural, hierarchyCaptions.Count) + ": " +
                string.Join(", ", hierarchyCaptions);
        }

        return result;
    }

    /// <summary>
    /// Each dimensionality entry becomes the dynamic-dimensionality tooltip when dynamic, or
    /// otherwise the delegate's caption of its resolved hierarchy. Distinct runs before counting,
    /// so two hierarchies of one dimension yield one dimension caption, and several dynamic entries
    /// yield a single tooltip text.
    /// </summary>
    private static IReadOnlyList<string> DimensionalityCaptions(IQueryPart queryPart, Func<string, string> getCaptionForHierarchy)
    {
        var dimensionality = QueryPart.DimensionalityDynamism(queryPart);

        return
            dimensionality
              .Select(h => h.IsDynamic ? QueryPartText.Tooltip_DynamicDimensionality : getCaptionForHierarchy(h.ResolvedHierarchy))
              .Distinct()
              .ToArray();
    }

    private string HierarchyCaption(string hierarchyUniqueName)
    {
        var hierarchyObj = HierarchyInfo(hierarchyUniqueName);
        return hierarchyObj != null
            ? hierarchyObj.Caption
            : hierarchyUniqueName;
    }

    /// <summary>
    /// Fallbacks run in order: an unknown hierarchy gives the guessed dimension from the unique
    /// name, or "???" when no guess is possible; an unknown dimension gives the dimension unique
    /// name.
    /// </summary>
    private string DimensionCaption(string hierarchyUniqueName)
    {
        var hierarchyObj = HierarchyInfo(hierarchyUniqueName);
        if (hierarchyObj is null)
            return UniqueNameHelper.GuessDimensionFromHierarchyUniqueName(hierarchyUniqueName) ?? "???";

        var dimensionObj = _cubeDefinition?.GetDimension(hierarchyObj.DimensionUniqueName);
        return dimensionObj != null
            ? dimensionObj.Caption
            : hierarchyObj.DimensionUniqueName;
    }

    /// <summary>
    /// The name is tried as a hierarchy first, then as a key attribute. Without a cube definition
    /// the result is null, which sends callers to their unique-name fallbacks.
    /// </summary>
    private IPelvazoHierarchy? HierarchyInfo(string h)
    {
        return _cubeDefinition == null
            ? null
            : (_cubeDefinition.GetHierarchy(h) ?? (IPelvazoHierarchy)_cubeDefinition.GetKeyAttribute(h));
    }

    private IQueryPart QueryPartForDimensionality()
    {
        return DimensionAttributeForDimensionality() ?? _queryPart;
    }

    private DimensionAttribute? DimensionAttributeForDimensionality()
    {
        // When the unwrapped part is a DimensionAttribute, a new one built from only its unique
        // name replaces it for the dimensionality lookup; otherwise the original query part is
        // used.
        return UnwrapSetComponentContainerSet().IfIs((DimensionAttribute da) => new DimensionAttribute(da.UniqueName));
    }

    private IQueryPart UnwrapSetComponentContainerSet()
    {
        // A container set is replaced by its wrapped member value, one level deep; any other part
        // is returned unchanged.
        return _queryPart.IfIs((SetComponentContainerSet containerSet) => (IQueryPart)containerSet.Member.Value)
            ?? _queryPart;
    }

    private string BuildReferenceTemplatesDescription()
    {
        var templates = QueryPart.GetReferenceTemplates(_queryPart).ToArray();
        if (templates.Any())
        {
            // Template instances sharing a template resource Id are shown once, under the name of
            // the first occurrence.
            var disinctNames = 
                templates.Distinct(
                    GenericEqualityComparer.PropertyComparer<TypedTemplateInstance, Guid>(t => t.TemplateInstance.TemplateResource.Id)
                )
                .Select(t => t.Name.Value);

            var names = 
                string.Join(", ", disinctNames);

            return "\n" + QueryPartText.Label_Applied + ": " + names;
        }
        else
            return string.Empty;
    }

    /// <summary>
    /// A Member missing from the cube falls through the later type checks and ends with no
    /// captions. Container sets recurse into the wrapped member, and member sets produce one
    /// caption per component after NotNullOrEmpty filtering.
    /// </summary>
    private IEnumerable<string> GetMemberCaptions(IQueryPart queryPart)
    {
        if (queryPart is Member member)
        {
            var memberObj = _cubeDefinition?.GetMember(member.UniqueName);
            if (memberObj != null)
                return [memberObj.Caption];
        }

        if (queryPart is SetComponentContainerSet containerSet)
            return GetMemberCaptions(containerSet.Member.Value);

        if (queryPart is MemberSet memberSet)
            return memberSet.Members.Select(GetSetComponentMemberCaption).NotNullOrEmpty();

        return [];
    }

    private string? GetSetComponentMemberCaption(ISetComponent setComponent)
    {
        // Components with a unique name are resolved as cube members, member properties are
        // captioned through QueryPart.GetCaption, and anything else gives null.
        if (setComponent is IHasAUniqueName uniqueNameSC)
            return _cubeDefinition?.GetMember(uniqueNameSC.UniqueName)?.Caption;

        if (setComponent is MemberProperty memberProperty)
            return QueryPart.GetCaption(memberProperty, _cubeDefinition, _query);

        return null;
    }

    private IEnumerable<string> GetLevelCaptions(IQueryPart queryPart)
    {
        if (queryPart is Member member)
        {
            var memberObj = _cubeDefinition?.GetMember(member.UniqueName);
            // The non-null assertion holds because memberObj could only come from a non-null
            // _cubeDefinition. The level is found from the member's hierarchy and level number,
            // and a missing level gives an empty sequence.
            if (memberObj != null)
                return _cubeDefinition!.GetLevel(memberObj.Hierarchy, memberObj.LNum)?.Caption.ToEnumerable() 
                    ?? Enumerable.Empty<string>();
        }

        if (queryPart is SetComponentContainerSet containerSet)
            return GetLevelCaptions(containerSet.Member.Value);

        // Several members on the same level collapse to one caption here.
        if (queryPart is MemberSet memberSet)
            return memberSet.Members.Select(GetSetComponentLevelCaption).NotNullOrEmpty().Distinct();

        return Array.Empty<string>();
    }

    private string? GetSetComponentLevelCaption(ISetComponent setComponent)
    {
        if (setComponent is IHasAUniqueName uniqueNameSC)
        {
            var memberObj = _cubeDefinition?.GetMember(uniqueNameSC.UniqueName);
            // A unique-name component that is not found as a member falls through to null.
            if (memberObj != null)
                return _cubeDefinition!.GetLevel(memberObj.Hierarchy, memberObj.LNum)?.Caption;
        }
        else if (setComponent is MemberProperty memberProperty)
        {
            // A member property names its level directly, so no member lookup is needed.
            var level = _cubeDefinition?.GetLevel(memberProperty.LevelUniqueName);
            return level?.Caption;
        }

        return null;
    }

}
