namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// Compiler support for net48: the constructor sets every required member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false, Inherited = false)]
    internal sealed class SetsRequiredMembersAttribute : Attribute
    {
    }
}
