/*
 * A marker attribute with no members, for methods only. Overrides inherit it by default.
 */
using System;

namespace Pelvazo.Web.Core.Api;

[AttributeUsage(AttributeTargets.Method)]
public sealed class NoJsonAttribute : Attribute { }
