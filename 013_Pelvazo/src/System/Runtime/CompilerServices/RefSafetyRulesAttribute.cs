/*
 * Module-level compiler attribute whose constructor stores an integer in Version, naming the ref
 * safety rules applied.
 */
#pragma warning disable 1591

namespace System.Runtime.CompilerServices
{
  [AttributeUsage( AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
  [Microsoft.CodeAnalysis.Embedded]
  internal sealed partial class RefSafetyRulesAttribute : Attribute
  {
    public RefSafetyRulesAttribute(int @as)
    {
      Version = @as;
    }
  }
}
