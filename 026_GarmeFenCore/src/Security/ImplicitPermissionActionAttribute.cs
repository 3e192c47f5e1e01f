/*
 * Declares a marker attribute, with no data, for permission action enum fields.
 */
namespace GarmeFen.Core.Security
{
    using System;

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ImplicitPermissionActionAttribute : Attribute
    {
    }
}
