/*
 * For each hierarchy used on the query axes, gathers the level member properties whose names
 * appear as column references in that hierarchy's link-attribute annotation. The cube definition
 * is read when the property is read. If there is no cube definition, the result is empty. The
 * sequence is deferred, so hierarchies are resolved only as it is enumerated.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.CellSets;

public class LinkAttributeMemberProperties : IQueryMemberProperties
{
    private readonly CellSetResource _resource;

    public LinkAttributeMemberProperties(CellSetResource resource)
    {
        _resource = resource;
    }

    /// <summary>
    /// Link-attribute member properties for each hierarchy on the query axes.
    /// Resolves the annotated columns by name from the levels' member properties.
    /// </summary>
    public IEnumerable<IPelvazoMemberProperty> MemberProperties
    {
        get
        {
            var cubeDef = _resource.CubeDef;
            if (cubeDef == null)
            {
                return Array.Empty<IPelvazoMemberProperty>();
            }

            return _resource.Query.Axes.Dimensionality()
                            .SelectMany(hierarchy => ResolveLinkAttributeMembersForHierarchy(cubeDef, hierarchy));
        }
    }

    private static IEnumerable<IPelvazoMemberProperty> ResolveLinkAttributeMembersForHierarchy(ICubeDefinition cubeDef, string hierarchy)
    {
        var annotation = cubeDef.GetLinkAttributeAnnotation(hierarchy);
        // A missing annotation leaves properties null. Segments without a column reference are
        // dropped, and repeated names collapse into one set entry.
        var properties = annotation?.Segments
                                   .Select(s => s.ColumnRef)
                                   .NotNull()
                                   .ToHashSet();

        if (properties == null)
        {
            return Array.Empty<IPelvazoMemberProperty>();
        }

        // Names are matched exactly against the set. For example, if the annotation references
        // "Code" and a level has "Code" and "Name", only "Code" is kept. A name shared by several
        // levels yields one property per level.
        return cubeDef.GetLevels(hierarchy)
                      .SelectMany(level => cubeDef.GetLevelMemberProperties(level.UniqueName))
                      .Where(p => properties.Contains(p.PropertyName));
    }
}
