#if !NET5_0
using System;


namespace System.Runtime.CompilerServices;


[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
internal sealed partial class NullableAttribute : Attribute
{
    public NullableAttribute(byte value) { NullableFlags = new[] { value }; }
    public NullableAttribute(byte[] value) { NullableFlags = value; }
}
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
internal sealed partial class NullableContextAttribute : Attribute
{
    public NullableContextAttribute(byte value) { Flag = value; }
}
[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
internal sealed partial class RefSafetyRulesAttribute : Attribute
{
    public RefSafetyRulesAttribute(int version) { this.Version = version; }
}
#endif
