/*
 * Module-level attribute that holds an integer Version, and can be applied at most once per module
 * without inheritance.
 */
#pragma warning disable

#nullable enable

namespace System.Runtime.CompilerServices
{
    using System;

    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        /// <summary>
        /// The public readonly field holds the value passed to the constructor unchanged.
        /// </summary>
        public readonly int Version;

        public RefSafetyRulesAttribute(int version)
        {
            Version = version;
        }
    }
}
