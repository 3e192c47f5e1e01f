/*
 * Marker attribute with no members that can be applied only to assemblies, at most once each, and
 * is not inherited.
 */
using System;

namespace GalveDor.Core
{
	[AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
	public sealed class PublishedByPelvazoAttribute : Attribute
	{
	}
}
