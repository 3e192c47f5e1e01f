namespace GarmeFen.Core.Resources.Serialization.Attributes
{
    using System;

    /// <summary>
    /// Marks a serialized property that holds the id of a domain object (e.g. a model's or a
    /// pipeline's id), as opposed to a plain value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class ObjectIdAttribute : Attribute
    {
    }
}
