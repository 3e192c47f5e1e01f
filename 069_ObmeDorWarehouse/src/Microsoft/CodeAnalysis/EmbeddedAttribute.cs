using System;

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Specifies that the attributed type is embedded from another assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Delegate | AttributeTargets.Assembly, Inherited = false)]
    internal sealed class EmbeddedAttribute : Attribute { }
}
