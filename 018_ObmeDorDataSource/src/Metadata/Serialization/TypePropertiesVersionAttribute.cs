using System;

namespace ObmeDor.DataSource.Metadata.Serialization;

/// <summary>
/// Specifies the API version when the serialization model for the type's properties changed.
/// Only use this when you can deserialized a properties model that was serialized with an older version of the properties model type.
/// For example: When a property is removed or the property type changed to another value of the same JSON serialized type.
/// Keep in mind that there is no version number available when this attribute is not present, so only use this when needed to be safe.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class TypePropertiesVersionAttribute(string typePropertiesVersion) : Attribute
{
    private readonly string _typePropertiesVersion = typePropertiesVersion;

    /// <summary>
    /// Returned exactly as passed. This type never parses or compares it, and the attribute fits a
    /// class at most once and is inherited.
    /// </summary>
    public string TypePropertiesVersion => _typePropertiesVersion;
}
