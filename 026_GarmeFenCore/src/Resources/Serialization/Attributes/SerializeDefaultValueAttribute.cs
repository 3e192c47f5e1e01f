namespace GarmeFen.Core.Resources.Serialization.Attributes
{
    using System;

    /// <summary>
    /// Marks a serialized property whose value is written even when it is the type's default
    /// (e.g. the first member of an enum), so a reader sees it spelled out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class SerializeDefaultValueAttribute : Attribute
    {
    }
}
