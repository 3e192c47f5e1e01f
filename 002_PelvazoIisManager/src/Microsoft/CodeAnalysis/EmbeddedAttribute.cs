/*
 * Declares an empty internal sealed attribute that serves only as a marker.
 */
#pragma warning disable

#nullable enable

namespace Microsoft.CodeAnalysis
{
    using System;

    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
