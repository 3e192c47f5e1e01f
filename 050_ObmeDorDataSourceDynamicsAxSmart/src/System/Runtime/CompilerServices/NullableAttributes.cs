/*
 * Defines internal attributes in System.Runtime.CompilerServices that carry nullable annotations
 * and ref-safety rules, and each constructor stores its argument in a member.
 */
using System;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Holds one byte for a whole declaration scope, and AllowMultiple is false, so a target
        /// carries at most one.
        /// </summary>
        public NullableContextAttribute(byte a) => Flag = a;
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        /// <summary>
        /// Wraps the single byte in a one-element array, so both constructors leave NullableFlags
        /// as an array.
        /// </summary>
        public NullableAttribute(byte a) => NullableFlags = new[] { a };
        /// <summary>
        /// Stores the given array reference itself, not a copy.
        /// </summary>
        public NullableAttribute(byte[] a) => NullableFlags = a;
    }

    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed partial class RefSafetyRulesAttribute : Attribute
    {
        /// <summary>
        /// Records a single integer rule version for the module.
        /// </summary>
        public RefSafetyRulesAttribute(int a) => Version = a;
    }
}
