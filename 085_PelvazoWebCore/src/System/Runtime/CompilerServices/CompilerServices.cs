using System;

namespace System.Runtime.CompilerServices
{
  /// <summary>
  /// Declared locally so nullable annotation metadata can be emitted on .NET Framework 4.8, which
  /// lacks this type.
  /// </summary>
  [AttributeUsage(
    AttributeTargets.Class
    | AttributeTargets.Property
    | AttributeTargets.Field
    | AttributeTargets.Event
    | AttributeTargets.Parameter
    | AttributeTargets.ReturnValue
    | AttributeTargets.GenericParameter
  , Inherited = false
  , AllowMultiple = false)]
  internal sealed class NullableAttribute : Attribute
  {
    /// <summary>
    /// One flag per type position, or a single flag applied to all of them.
    /// </summary>
    public readonly byte[] NullableFlags;

    public NullableAttribute(byte a) => NullableFlags = new byte[] {a};
    public NullableAttribute(byte[] a) => NullableFlags = a;
  }

  [AttributeUsage(
    AttributeTargets.Class
    | AttributeTargets.Struct
    | AttributeTargets.Method
    | AttributeTargets.Interface
    | AttributeTargets.Delegate
  , Inherited = false
  , AllowMultiple = false)]
  internal sealed class NullableContextAttribute : Attribute
  {
    public readonly byte Flag;

    /// <summary>
    /// Default nullability applied to members that carry no NullableAttribute of their own.
    /// </summary>
    public NullableContextAttribute(byte a) => Flag = a;
  }

  /// <summary>
  /// A target for [module: RefSafetyRules(11)]
  /// </summary>
  [AttributeUsage(AttributeTargets.Module, Inherited = false, AllowMultiple = false)]
  internal sealed class RefSafetyRulesAttribute : Attribute
  {
    /// <summary>
    /// Version of the ref-safety rules the module was built with.
    /// </summary>
    public readonly int Version;

    public RefSafetyRulesAttribute(int a) => Version = a;
  }

  /// <summary>
  /// Compiler support for net48: lets records and init-only setters compile.
  /// </summary>
  internal static class IsExternalInit
  {
  }

  /// <summary>
  /// Compiler support for net48: marks a type or member that has required members.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
  internal sealed class RequiredMemberAttribute : Attribute
  {
  }

  /// <summary>
  /// Compiler support for net48: names a compiler feature a member needs, such as required members.
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
  internal sealed class CompilerFeatureRequiredAttribute : Attribute
  {
    public CompilerFeatureRequiredAttribute(string featureName)
    {
      FeatureName = featureName;
    }

    public string FeatureName { get; }
  }
}
