namespace GarmeFen.Core.Resources.Serialization.Attributes
{
    using System;

    /// <summary>
    /// Marks a serialized property written for the copilot's reading only (e.g. a query part's link), which a
    /// stored resource does not read back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class CopilotOnlyAttribute : Attribute
    {
    }
}
