/*
 * Compiler-recognized attribute that carries one default nullability byte for a class, struct,
 * interface, delegate or method; the constructor stores it in Flag.
 */
#pragma warning disable 1591

namespace System.Runtime.CompilerServices
{
  [AttributeUsage( AttributeTargets.Class |
                   AttributeTargets.Delegate |
                   AttributeTargets.Interface |
                   AttributeTargets.Method |
                   AttributeTargets.Struct,
                  AllowMultiple = false, Inherited = false )]
  [Microsoft.CodeAnalysis.Embedded]
  internal sealed partial class NullableContextAttribute : Attribute
  {
    public NullableContextAttribute(byte @as)
    {
      Flag = @as;
    }
  }
}
