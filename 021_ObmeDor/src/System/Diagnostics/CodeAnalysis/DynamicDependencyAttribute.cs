/*
 * Declares an internal attribute that stores a member-type flags value and a type, both set once
 * by its constructor and read-only afterwards.
 */
using System;

namespace System.Diagnostics.CodeAnalysis
{
    internal class DynamicDependencyAttribute : Attribute
    {
        public DynamicDependencyAttribute(DynamicallyAccessedMemberTypes memberType, Type type)
        {
            MemberType = memberType;
            Type = type;
        }

        public Type Type { get; }
        public DynamicallyAccessedMemberTypes MemberType { get; }
    }

    /// <summary>
    /// Each value is a single bit, so values combine with bitwise OR; All is -1, which sets every
    /// bit.
    /// </summary>
    [Serializable]
    [Flags]
    internal enum DynamicallyAccessedMemberTypes
    {
        All = -1,
        None = 0,
        PublicParameterlessConstructor = 1,
        /// <summary>
        /// PublicConstructors is 3, so it contains the PublicParameterlessConstructor bit (1) as
        /// well as bit 2.
        /// </summary>
        PublicConstructors = 3,
        NonPublicConstructors = 4,
        PublicMethods = 8,
        NonPublicMethods = 16,
        PublicFields = 32,
        NonPublicFields = 64,
        PublicNestedTypes = 128,
        NonPublicNestedTypes = 256,
        PublicProperties = 512,
        NonPublicProperties = 1024,
        PublicEvents = 2048,
        NonPublicEvents = 4096,
        Interfaces = 8192
    }
}
