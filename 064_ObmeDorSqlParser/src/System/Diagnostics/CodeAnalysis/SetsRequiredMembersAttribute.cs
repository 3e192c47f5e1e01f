/*
 * Declares the SetsRequiredMembers attribute type inside this assembly.
 */
#nullable enable

using System;
using System.Runtime.CompilerServices;

namespace System.Diagnostics.CodeAnalysis
{
	internal class SetsRequiredMembersAttribute : Attribute
	{
	}
}
