/*
 * Attribute for classes only, recording a resource type for the class it marks.
 */
using System;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
	[AttributeUsage(AttributeTargets.Class)]
	internal sealed class SupportedResourceTypeAttribute : Attribute
	{
		public Type ResourceType
		{
			get;
			set;
		}
	}
}
