/*
 * Holds a shape resource as GeoJSON-style text and parses it into a feature collection only when
 * first read, caching both the parsed collection and the set of key property values. Setting
 * ShapeJson clears both caches, so the next read rebuilds them from the new text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Pelvazo.Collections;
using GarmeFen.Core.Resources;
using Pelvazo.JsonSerialization;
using Pelvazo.Serialization;

namespace GarmeFen.Resources.Shapes;

[Serializable, ResourceTypeInfo(typeof(ShapeFileTypeInfo))]
public class ShapeFile : Resource
{
    /// <summary>
    /// Validity depends only on KeyProperty being set. The attribute lets callers treat
    /// FeatureCollection as non-null after a true result.
    /// </summary>
    [XmlIgnore, MemberNotNullWhen(true, nameof(KeyProperty), nameof(FeatureCollection))]
    public bool IsValidShape => KeyProperty != null;

    public string? KeyProperty { get; set; }

    private string _shapeJson = "null";

    public string ShapeJson
    {
        get => _shapeJson;
        [param: AllowNull]
        set
        {
            _featureCollection = null;
            _keyPropertyValues = null;
            // A null assignment is stored as the text "null", so the getter never returns null.
            _shapeJson = value ?? "null";
        }
    }

    [XmlIgnore]
    public FeatureCollection? FeatureCollection => _featureCollection ??= ShapeJson.PelvazoFromClientJson<FeatureCollection>();
    private FeatureCollection? _featureCollection;

    /// <summary>
    /// Null values are dropped by OfType, and duplicate values collapse in the set. With no
    /// KeyProperty, a new empty set is returned on every read and nothing is cached.
    /// </summary>
    [XmlIgnore]
    public HashSet<string> KeyPropertyValues => KeyProperty == null ? new HashSet<string>() : _keyPropertyValues ??=
        FeatureCollection?.Features.Select(f => f.Properties?.GetOrDefault(KeyProperty)).OfType<string>().ToHashSet() ?? new HashSet<string>();

    private HashSet<string>? _keyPropertyValues;
}

public class FeatureCollection
{
    [JsonProperty("type")]
    public string Type { get; set; } = "FeatureCollection";

    [JsonProperty("features")]
    public IReadOnlyCollection<Feature> Features { get; set; } = Array.Empty<Feature>();
}

public class Feature
{
    [JsonProperty("type")]
    public string Type { get; set; } = "Feature";

    [JsonProperty("geometry")]
    public RawJson? Geometry { get; set; }

    [JsonProperty("properties")]
    public Dictionary<string, string> Properties { get; set; } = new();
}
