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

    /// <summary>
    /// The constructor exists because the serialiser needs the type to be concrete with a parameterless
    /// constructor; code doesn't call it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor)]
    public sealed class RequiresConcreteTypeAttribute : Attribute
    {
    }
}
