/*
 * Marks an enum member with an older name it was serialized under. EnumConverter maps that old
 * text to this member, and several attributes may be stacked on one field.
 */
using System;

// ReSharper disable once CheckNamespace
namespace Pelvazo.JsonSerialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class PreviousEnumValueAttribute : Attribute
    {
        public PreviousEnumValueAttribute(string previousEnumValue)
        {
            PreviousEnumValue = previousEnumValue;
        }

        public string PreviousEnumValue { get; }
    }
}
