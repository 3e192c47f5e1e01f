/*
 * Declares an empty sealed marker attribute that holds no data.
 */
using System;

namespace Microsoft.CodeAnalysis
{
    sealed class EmbeddedAttribute : Attribute
    {
    }
}
