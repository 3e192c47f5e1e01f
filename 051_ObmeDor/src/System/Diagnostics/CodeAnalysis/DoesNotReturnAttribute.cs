/*
 * Declares a DoesNotReturn attribute that applies only to methods and is not inherited.
 */
using System;

namespace System.Diagnostics.CodeAnalysis;

[AttributeUsage(AttributeTargets.Method, Inherited = false)]
internal sealed class DoesNotReturnAttribute : Attribute;
