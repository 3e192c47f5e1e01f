/*
 * Module-level attribute that stores one integer version, given to the constructor and exposed
 * read-only.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public RefSafetyRulesAttribute(int c)
        {
            Version = c;
        }

        public int Version { get; }
    }
}
