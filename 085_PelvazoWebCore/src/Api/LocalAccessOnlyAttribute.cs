/*
 * A marker attribute with no members, for classes and methods. Subclasses and overrides do not
 * inherit it.
 */
using System;

namespace Pelvazo.Web.Core.Api;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = false)]
public sealed class LocalAccessOnlyAttribute : Attribute { }
