/*
 * Holds the resource that rich-text tokens are resolved against; because the constructor rejects
 * null with ArgumentNullException, Context is never null.
 */
using System;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Printing.Resources.RichTexts
{
	public class CurrentResourceTokenContext : ITokenContext
	{
		public CurrentResourceTokenContext(Resource context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
			
			Context = context;
		}

		public Resource Context { get; }
	}
}
