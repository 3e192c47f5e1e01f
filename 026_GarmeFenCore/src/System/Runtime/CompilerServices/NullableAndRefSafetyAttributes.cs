using System;
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
    // A copy of the C# ‘nullable’ metadata attribute.

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    sealed partial class NullableAttribute : Attribute
    {
        // Two contructors for the two cases the compiler can emit an attribute.

        // If all flags are the same we’ll get this one
        public NullableAttribute(byte a)
        {
            // A single byte means one nullability flag applies to every part of the type.
            NullableFlags = new byte[] { a };
        }

        // If there are multiple flags we’ll get this one and it can contain multiple flags
        public NullableAttribute(byte[] a)
        {
            // The array holds one flag per part of the type, and it is stored without being
            // copied.
            NullableFlags = a;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    sealed partial class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Sets the default nullability flag for members inside the annotated scope.
        /// </summary>
        public NullableContextAttribute(byte a)
        {
            Flag = a;
        }
    }

    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    sealed partial class RefSafetyRulesAttribute : Attribute
    {
        public RefSafetyRulesAttribute(int a)
        {
            // Records the ref safety rules version for the module.
            this.Version = a;
        }
    }
}
