/*
 * Declares an empty, sealed, internal attribute type with nullable annotations enabled.
 */
#nullable enable

namespace Microsoft.CodeAnalysis
{
    using System;

    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
