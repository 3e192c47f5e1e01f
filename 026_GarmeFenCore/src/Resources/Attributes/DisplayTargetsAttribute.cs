/*
 * Marks a class with a display target; the attribute may be applied several times and is inherited
 * by subclasses.
 */
using System;

namespace GarmeFen.Core.Resources.Attributes
{
	/// <inheritdoc cref="IResource.DisplayTargets"/>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class DisplayTargetsAttribute : Attribute
	{
		public DisplayTargetsAttribute(DisplayTarget target)
		{
			Target = target;
		}

		public DisplayTarget Target { get; private set; }
	}
}
