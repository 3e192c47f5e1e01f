/*
 * Marker attribute that can go only on properties and holds no data.
 */
namespace GarmeFen.Core.Cloning
{
    using System;

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NoFastCloneAttribute : Attribute
    {
    }
}
