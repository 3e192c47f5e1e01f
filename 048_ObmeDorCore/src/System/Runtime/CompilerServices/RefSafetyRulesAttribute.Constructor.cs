/*
 * Gives the module-level RefSafetyRulesAttribute a constructor that records its integer argument
 * as Version.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    sealed partial class RefSafetyRulesAttribute : Attribute
    {
        public RefSafetyRulesAttribute(int i) => Version = i;
    }
}
