namespace System.Diagnostics.CodeAnalysis {
    /// <summary>
    /// Specifies that a method that will never return under any circumstance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class DoesNotReturnAttribute : Attribute
    {
    }
    
    /// <summary>
    /// Specifies that the method sets the required members for the current type instances.
    /// </summary>
    internal class SetsRequiredMembersAttribute : Attribute
    {
    }
}
