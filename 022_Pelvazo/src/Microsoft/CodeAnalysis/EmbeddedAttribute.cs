/*
 * Declares an empty, internal attribute type that code can apply as a marker.
 */
namespace Microsoft.CodeAnalysis
{
    using System;

    /// <summary>
    /// It has no members, so applying it records only its presence.
    /// </summary>
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
