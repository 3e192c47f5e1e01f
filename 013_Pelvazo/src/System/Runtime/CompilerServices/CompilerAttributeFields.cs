#pragma warning disable 1591

namespace System.Runtime.CompilerServices
{
  // The fields the constructors of these compiler attributes store their arguments in.
  internal sealed partial class NullableAttribute
  {
    public readonly byte[] NullableFlags;
  }

  internal sealed partial class NullableContextAttribute
  {
    public readonly byte Flag;
  }

  internal sealed partial class RefSafetyRulesAttribute
  {
    public readonly int Version;
  }
}
