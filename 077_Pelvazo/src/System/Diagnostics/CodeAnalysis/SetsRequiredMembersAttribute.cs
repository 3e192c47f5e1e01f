/*
 * Defines the attribute marking constructors that set all required members.
 */
using System;
namespace System.Diagnostics.CodeAnalysis {
    internal class SetsRequiredMembersAttribute : Attribute
    {
        public SetsRequiredMembersAttribute()
        {
        }
    }
}
