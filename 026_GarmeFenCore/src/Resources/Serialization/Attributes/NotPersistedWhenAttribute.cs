namespace GarmeFen.Core.Resources.Serialization.Attributes
{
    using System;

    /// <summary>
    /// Marks a serialized property that is left out while the named sibling property holds
    /// <see cref="Value"/> (true unless given), e.g. <c>[NotPersistedWhen(nameof(AllPipelines))]</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class NotPersistedWhenAttribute : Attribute
    {
        public NotPersistedWhenAttribute(string propertyName, bool value = true)
        {
            PropertyName = propertyName;
            Value = value;
        }

        public string PropertyName { get; }

        public bool Value { get; }
    }
}
