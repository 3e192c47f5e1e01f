using System;

namespace GarmeFen.Core
{
    /// <summary>
    /// This attribute allows the legacy remoting deserializer to create this class if it is deemed unsafe. Use with extreme caution.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class AllowLegacyDeserializationAttribute : Attribute
    {
    }
}
