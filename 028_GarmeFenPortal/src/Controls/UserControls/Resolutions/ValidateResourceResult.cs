/*
 * Result of validation returned to the client: the tree of checked resources and whether to warn
 * that connections were skipped.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;

namespace GarmeFen.Portal.Controls.UserControls.Resolutions
{
	[UsedInTypeScript]
	public class ValidateResourceResult
	{
		public IEnumerable<ResourceValidatingTreeNode> ResourceTreeNodes { get; set; }
		public bool ShowConnectionSkippedWarning { get; set; }
	}
}
