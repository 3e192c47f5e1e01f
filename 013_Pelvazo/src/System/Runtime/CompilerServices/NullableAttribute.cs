/*
 * Compiler-recognized attribute that records nullability annotations as bytes; the single-byte
 * constructor wraps its value in a one-element array, so both constructors fill NullableFlags.
 */
#pragma warning disable 1591

namespace System.Runtime.CompilerServices
{
  [AttributeUsage(AttributeTargets.Class |
                  AttributeTargets.Event |
                  AttributeTargets.Field |
                  AttributeTargets.GenericParameter |
                  AttributeTargets.Parameter |
                  AttributeTargets.Property |
                  AttributeTargets.ReturnValue,
                  AllowMultiple = false,
                  Inherited = false)]
  [Microsoft.CodeAnalysis.Embedded]
  internal sealed partial class NullableAttribute : Attribute
  {
    public NullableAttribute(byte @as)
    {
      NullableFlags = new byte[] { @as };
    }

    public NullableAttribute(byte[] @as)
    {
      // The caller's array reference is stored directly, without copying.
      NullableFlags = @as;
    }
  }
}
