#pragma warning disable 1591

namespace Microsoft.CodeAnalysis
{
  /// <summary>
  /// Indicates that a type has been synthesized by the compiler.
  /// </summary>
  [Embedded]
  internal sealed class EmbeddedAttribute : System.Attribute
  {
  }
}
