using System;

namespace Pelvazo.Attributes
{
    /// <summary>The member exists only so that XmlSerializer can read and write it; code doesn't use it.</summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field |
                    AttributeTargets.Method | AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class ForXmlSerializationOnlyAttribute : Attribute
    {
    }

    /// <summary>The member exists only so that the JSON serialiser can read and write it; code doesn't use it.</summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field |
                    AttributeTargets.Method | AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class ForJsonSerializationOnlyAttribute : Attribute
    {
    }

    /// <summary>A serialised value of the declared abstract type must be of a concrete type.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class RequiresConcreteTypeAttribute : Attribute
    {
    }
}
