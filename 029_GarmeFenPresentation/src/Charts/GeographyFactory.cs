/*
 * Builds a Geography for a cube member from the shape mappings of one cell set resource. The point
 * comes from the first non-empty latitude and longitude properties named by the geographical
 * member properties. Shape addresses come from each mapping in turn. An auto-mapped mapping tries
 * the member caption first, then any user-defined property whose name is one of the geographical
 * property names. Any other mapping uses either the caption or the single named property. In both
 * cases a candidate counts only if it appears in the mapping's key property values.
 */
namespace GarmeFen.Presentation.Charts {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using GarmeFen.Resources.CellSets;
    using GarmeFen.Resources.Charts;
    using GarmeFen.Resources.Shapes;
    using Pelvazo.Collections;
    using Pelvazo.CubeModel;
    using Pelvazo.Query.CubeModel;

    [SuppressMessage("Style", "IDE1006:Naming Styles")]
    public class GeographyFactory : IGeographyFactory
    {
        private readonly IGeographicalMemberProperties _geographicalMemberProperties;
        private readonly CellSetResource _resource;
        private readonly Lazy<HashSet<string>> _memberPropertyNames;

        public GeographyFactory(IGeographicalMemberProperties geographicalMemberProperties, CellSetResource resource)
        {
            _geographicalMemberProperties = geographicalMemberProperties;
            _resource = resource;
            // The set of geographical property names is built on the first auto-mapped lookup and
            // then reused for the factory's lifetime.
            _memberPropertyNames = new Lazy<HashSet<string>>(this.BuildAvailableMemberPropertyNames);
        }

        private HashSet<string> BuildAvailableMemberPropertyNames()
        {
            return _geographicalMemberProperties.ToHashSet(m => m.PropertyName);
        }
        
        public Geography CreateGeography(IPelvazoMember member) {
            return new Geography() {
                Position = ExtractGeographicPoint(member),
                ShapeAddresses = GenerateAddresses(member)
            };
        }

        private IEnumerable<ShapeFileAddress> GenerateAddresses(IPelvazoMember member) {
            // Addresses from all mappings are flattened in the order of ShapeMappings.
            return _resource.ShapeMappings.SelectMany(shapeFile => GetAddresses(shapeFile, member)).NotNull();
        }
        
        /// <summary>
        /// Each matching value becomes an address keyed by that mapping's resource id, so one
        /// member can yield several addresses, for one file or for several.
        /// </summary>
        private IEnumerable<ShapeFileAddress> GetAddresses(IShapeFileMapping shapeFile, IPelvazoMember member) =>
            (shapeFile.IsAutoMapped ? AutoPropertyNames(shapeFile, member) : SpecificMatchingPropertyNames(shapeFile, member))
            .Select(propertyValue => new ShapeFileAddress(shapeFile.ResourceId, propertyValue));

        /// <summary>
        /// Because the caption is prepended before filtering, it is checked ahead of the property
        /// values. A value that occurs both as the caption and as a property therefore yields two
        /// equal addresses.
        /// </summary>
        private IEnumerable<string> AutoPropertyNames(IShapeFileMapping shapeFileMapping, IPelvazoMember member) => member
            .UserDefinedProperties()
            .Where(kvp => _memberPropertyNames.Value.Contains(kvp.Key))
            .Select(kvp => kvp.Value)
            .Prepend(member.Caption)
            .Where(v => shapeFileMapping.KeyPropertyValues.Contains(v));

        private static IEnumerable<string> SpecificMatchingPropertyNames(IShapeFileMapping shapeFileMapping, IPelvazoMember member)
        {
            // When the location property is the member-name marker, the caption is returned as-is
            // without checking KeyPropertyValues, so it can yield an address that matches no shape
            // key.
            if (shapeFileMapping.LocationProperty == ShapeFileMapping.MemberNameValue)
            {
                return member.Caption.ToEnumerable();
            }

            return member
                .UserDefinedProperties()
                .Where(kvp => PropertyMatchesShape(shapeFileMapping, kvp.Key, kvp.Value))
                .Select(kvp => kvp.Value);
        }

        private static bool PropertyMatchesShape(IShapeFileMapping shapeFileMapping, string propertyName, string propertyValue)
        {
           // A property matches only if its name equals the mapping's location property and its
           // value is one of that shape file's key values.
           return propertyName == shapeFileMapping.LocationProperty && shapeFileMapping.KeyPropertyValues.Contains(propertyValue);
        }
        
        private GeographicPoint ExtractGeographicPoint(IPelvazoMember member) {
            string latitude = FirstMatchingMemberProperty(member, this.LatitudeProperties);
            string longitude = FirstMatchingMemberProperty(member, this.LongitudeProperties);
            // Both values must parse with invariant culture: "51.5" and "-0.12" give a point, but
            // "51,5" or a missing longitude gives null and no position.
            if (double.TryParse(latitude, NumberStyles.Float, CultureInfo.InvariantCulture, out var lat) && double.TryParse(longitude, NumberStyles.Float, CultureInfo.InvariantCulture, out var lng)) {
                return new GeographicPoint() { Latitude = lat, Longitude = lng };
            }

            return null;
        }

        private static string FirstMatchingMemberProperty(IPelvazoMember member, IEnumerable<IPelvazoMemberProperty> properties) {
            // Property names are tried in their listed order, and the first one with a non-empty
            // value wins.
            return properties.Select(p => member.Properties.Get(p.PropertyName)).NotNullOrEmpty().FirstOrDefault();
        }

        private IEnumerable<IPelvazoMemberProperty> LongitudeProperties => _geographicalMemberProperties.Longitudes;
        private IEnumerable<IPelvazoMemberProperty> LatitudeProperties => _geographicalMemberProperties.Latitudes;
    }
}
