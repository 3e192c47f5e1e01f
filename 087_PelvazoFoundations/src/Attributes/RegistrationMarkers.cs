using System;
using System.Collections.Generic;

namespace Pelvazo.Attributes
{
    /// <summary>The container's automatic registration of concrete types skips this type.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
    public sealed class NoAutomaticRegistrationAttribute : Attribute
    {
    }

    /// <summary>Every concrete implementation of the interface is registered, so that all of them can be resolved as a collection.</summary>
    [AttributeUsage(AttributeTargets.Interface, Inherited = false)]
    public sealed class RegisterAllImplementationsAttribute : Attribute
    {
    }

    /// <summary>The class is also registered keyed, by each of <see cref="KeyedBy"/>, for its collection interfaces.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class ImplementationForAttribute : Attribute
    {
        public ImplementationForAttribute(params object[] keyedBy)
        {
            KeyedBy = keyedBy;
        }

        public IReadOnlyList<object> KeyedBy { get; }
    }

    /// <summary>The class is one of the listed implementations of <see cref="ListType"/>.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class ListedTypeAttribute : Attribute
    {
        public ListedTypeAttribute(Type listType)
        {
            ListType = listType;
        }

        public Type ListType { get; }
    }
}
