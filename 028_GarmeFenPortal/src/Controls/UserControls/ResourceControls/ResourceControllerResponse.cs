/*
 * Serializable reply from a resource controller. It starts as successful with empty warning and
 * error lists, which callers fill but cannot replace.
 */
using System;
using System.Collections.ObjectModel;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
	[Serializable]
	public class ResourceControllerResponse
	{
		public bool Success
		{
			get;
			set;
		} = true;

		public Collection<string> Warnings
		{
			get;
			private set;
		} = new Collection<string>();

		public Collection<string> Errors
		{
			get;
			private set;
		} = new Collection<string>();
	}
}
