using System;

namespace GarmeFen.Core.Resources.Serialization.Attributes;

/// <summary>
/// Marks a TypedString type whose values may embed an object's GUID (e.g. a name built from an id); the copilot's
/// model patcher renumbers GUIDs it finds there like object ids.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = true)]
public sealed class MayContainGuidAttribute : Attribute
{
}
