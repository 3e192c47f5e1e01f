/*
 * Declares the attributes the C# required-members feature looks up by name.
 */
using System;
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices;

internal class RequiredMemberAttribute : Attribute
{
}

internal class CompilerFeatureRequiredAttribute : Attribute
{
    public CompilerFeatureRequiredAttribute(string feature)
    {
    }
}
