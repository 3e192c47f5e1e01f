namespace System.Runtime.CompilerServices;

/// <summary>
/// Polyfill mimicking System.Runtime.CompilerServices.CompilerFeatureRequiredAttribute.
/// </summary>
internal class CompilerFeatureRequiredAttribute(string feature) : Attribute;
