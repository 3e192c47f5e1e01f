/*
 * Picks the member properties a geographic map chart needs from the levels of the hierarchies on
 * the query axes. A property qualifies if its type is geographic, or if its name is the location
 * property of a shape that was not auto-mapped. Nothing is returned unless the chart is displayed,
 * its chart type is geographical and a cube definition can be obtained from the connection. The
 * shape names are built once on first use and then cached, while axes and the cube definition are
 * read again on each access. Latitudes, Longitudes and enumeration all walk that same sequence.
 */
using Pelvazo.Attributes;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Shapes;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.CellSets;

public class MapChartMemberProperties : IQueryMemberProperties, IGeographicalMemberProperties, IEnumerable<IPelvazoMemberProperty>
{
    private readonly CellSetResource _resource;
    /// <summary>
    /// Filled from the resource's shapes on first access only, so later changes to the shapes are
    /// not seen.
    /// </summary>
    private readonly Lazy<HashSet<string>> _shapeFilePropertyMappingNames;

    /// <summary>
    /// Property types that count as map data whether or not any shape refers to them.
    /// </summary>
    private static readonly HashSet<PropertyType> GeographicMemberPropertyTypes = new()
    {
        PropertyType.Longitude,
        PropertyType.Latitude,
        PropertyType.Address,
        PropertyType.Street,
        PropertyType.City,
        PropertyType.State,
        PropertyType.Country,
        PropertyType.International_Address,
        PropertyType.Postal_Code,
        PropertyType.Continent,
        PropertyType.Region,
    };

    public MapChartMemberProperties(CellSetResource resource)
    {
        _resource = resource;
        _shapeFilePropertyMappingNames = new Lazy<HashSet<string>>(BuildMemberProperties);
    }

    private HashSet<string> BuildMemberProperties()
    {
        // Auto-mapped shapes are skipped, so only explicitly chosen location properties count.
        // Repeated names collapse.
        return _resource.Shapes.Where(s => !s.IsAutoMapped)
                        .Select(s => s.LocationProperty)
                        .ToHashSet();
    }

    public IEnumerable<IPelvazoMemberProperty> Latitudes => MemberProperties.Where(p => p.PropertyType == PropertyType.Latitude);
    public IEnumerable<IPelvazoMemberProperty> Longitudes => MemberProperties.Where(p => p.PropertyType == PropertyType.Longitude);

    public IEnumerable<IPelvazoMemberProperty> MemberProperties
    {
        get
        {
            var cubeDef = GetCubeDef();

            // All three conditions must hold. Any one failing gives an empty sequence rather than
            // null.
            if (!_resource.DisplayChart || !ChartTypeHelper.IsGeographical(_resource.ChartAppearance.ChartType) || cubeDef == null)
            {
                return Array.Empty<IPelvazoMemberProperty>();
            }

            return _resource.Query.Axes.Dimensionality()
                            .SelectMany(
                                hierarchyUniqueName => cubeDef.GetLevels(hierarchyUniqueName)
                            )
                            .SelectMany(level => cubeDef.GetLevelMemberProperties(level.UniqueName))
                            .Where(IsRelevantToMapChart)
                            .DistinctBy(p => (p.LevelUniqueName, p.PropertyName));
        }
    }

    private bool IsRelevantToMapChart(IPelvazoMemberProperty property)
    {
        // Either test alone is enough. A shape-mapped name matches even when its property type is
        // not geographic.
        return _shapeFilePropertyMappingNames.Value.Contains(property.PropertyName) || GeographicMemberPropertyTypes.Contains(property.PropertyType);
    }

    private ICubeDefinition? GetCubeDef()
    {
        var connection = _resource.Connection;
        if (connection == null)
        {
            return null;
        }

        return CubeDefinitionFactory.GetCubeDef(connection);
    }

    [MustDisposeResource]
    public IEnumerator<IPelvazoMemberProperty> GetEnumerator()
    {
        return MemberProperties.GetEnumerator();
    }

    [MustDisposeResource]
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
