namespace System.Runtime.CompilerServices;

/// <summary>
/// Polyfill mimicking System.Runtime.CompilerServices.RequiredMemberAttribute.
/// </summary>
internal class RequiredMemberAttribute : Attribute;
