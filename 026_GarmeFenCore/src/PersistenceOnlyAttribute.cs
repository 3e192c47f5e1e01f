namespace GarmeFen.Core
{
    using System;

    /// <summary>
    /// Marks a property that is written only with the saved resource and left out of other
    /// serialized forms (the copilot's JSON schema skips it).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class PersistenceOnlyAttribute : Attribute
    {
    }
}
