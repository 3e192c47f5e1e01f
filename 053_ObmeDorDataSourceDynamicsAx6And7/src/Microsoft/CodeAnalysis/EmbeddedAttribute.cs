using System;

namespace Microsoft.CodeAnalysis
{
    // Needed to compile the project against .net framework

    internal sealed class EmbeddedAttribute : Attribute
    {
        /// <summary>
        /// Marks compiler-generated attribute types as internal to this assembly. It needs no
        /// members.
        /// </summary>
        public EmbeddedAttribute()
        {
        }
    }
}
