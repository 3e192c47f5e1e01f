namespace GarmeFen.Core.Resources.Serialization.JsonConverters
{
    using System;

    /// <summary>
    /// Marks a polymorphic record family (068's serialization-model DataType) written as a type name
    /// plus value pair. The [JsonPolymorphic]/[JsonDerivedType] tags on the same type carry the type
    /// discriminator for System.Text.Json; nothing else reads this marker yet.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
    public sealed class ConvertAsTypeValuePairAttribute : Attribute
    {
    }
}
