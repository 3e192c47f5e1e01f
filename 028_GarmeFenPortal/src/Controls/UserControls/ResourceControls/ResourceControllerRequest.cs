/*
 * Serializable base for requests to resource controllers, naming the state pocket the request
 * targets.
 */
using System;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
	[Serializable]
	public abstract class ResourceControllerRequest
	{
		public string StatePocketKey
		{
			get;
			set;
		}
	}
}
