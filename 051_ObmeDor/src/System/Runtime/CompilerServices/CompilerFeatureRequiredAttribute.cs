/*
 * Declares the internal RequiredMember attribute and a CompilerFeatureRequired attribute that
 * takes a feature name.
 */
using System;
using System.Diagnostics.CodeAnalysis;


namespace System.Runtime.CompilerServices;

internal class RequiredMemberAttribute : Attribute;

internal class CompilerFeatureRequiredAttribute(string feature) : Attribute;
