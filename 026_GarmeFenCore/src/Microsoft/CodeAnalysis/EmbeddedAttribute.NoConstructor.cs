using System;

namespace Microsoft.CodeAnalysis
{
    // Used to indicate that a type is defined in source for the compiler.
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
