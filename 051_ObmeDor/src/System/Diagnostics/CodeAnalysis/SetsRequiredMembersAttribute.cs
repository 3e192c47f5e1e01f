/*
 * Declares an internal SetsRequiredMembers attribute with no usage restrictions.
 */
using System;


namespace System.Diagnostics.CodeAnalysis;

internal class SetsRequiredMembersAttribute : Attribute;
