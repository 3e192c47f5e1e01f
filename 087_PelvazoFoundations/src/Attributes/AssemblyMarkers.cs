using System;

namespace Pelvazo.Attributes
{
    /// <summary>Marks an assembly as one of the product's own, so that the program loads its modules and registrations.</summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
    public sealed class PublishedByPelvazoAttribute : Attribute
    {
    }

    /// <summary>The member holds sensitive data, which must not be shown or logged as it is.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Class)]
    public sealed class SensitiveAttribute : Attribute
    {
    }
}
