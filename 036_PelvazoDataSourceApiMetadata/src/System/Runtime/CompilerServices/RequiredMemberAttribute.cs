#pragma warning disable RCS1194 // Implement exception constructors.
#pragma warning disable RCS1259 // Remove empty namespace.
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Specifies that a type has required members or that a member is required. It is added in order to be compatible with required properties for current project net48 and netstandard2.0.
    /// </summary>
    internal class RequiredMemberAttribute : Attribute
    {
    }
    /// <summary>
    /// Indicates that compiler support for a particular feature is required for the location where this attribute is applied. It is added in order to be compatible with required properties for current project net48 and netstandard2.0.
    /// </summary>
    internal class CompilerFeatureRequiredAttribute : Attribute
    {
        /// <summary>
        /// The feature name is accepted only so the attribute can be applied; it is not stored.
        /// </summary>
        public CompilerFeatureRequiredAttribute(string feature)
        {
        }
    }
}

namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// Specifies that the method will never return under any circumstance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    internal sealed class DoesNotReturnAttribute : Attribute
    {
        /// <summary>
        /// Marker only; it carries no state and the compiler reads its presence alone.
        /// </summary>
        public DoesNotReturnAttribute()
        {
        }
    }

    /// <summary>
    /// Specifies that a constructor sets all required members for the current type, and callers do not need to specify them in object initializers.
    /// </summary>
    internal class SetsRequiredMembersAttribute : Attribute
    {
        /// <summary>
        /// Applied to constructors so object initializers need not set required members the
        /// constructor already assigns.
        /// </summary>
        public SetsRequiredMembersAttribute()
        { 
        }
    }
}
#pragma warning restore RCS1194 // Implement exception constructors.
#pragma warning restore RCS1259 // Remove empty namespace.
