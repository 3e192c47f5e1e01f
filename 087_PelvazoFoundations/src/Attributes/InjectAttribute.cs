using System;

namespace Pelvazo.Attributes
{
    /// <summary>The constructor the container uses (068's process-script references upgrader).</summary>
    [AttributeUsage(AttributeTargets.Constructor)]
    public sealed class InjectAttribute : Attribute
    {
    }
}
