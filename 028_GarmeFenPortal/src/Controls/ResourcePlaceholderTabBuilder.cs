/*
 * Builds the design-time tab shown for one resource on a placeholder and marks a reference to a
 * missing resource as broken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Pages;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls
{
	public class ResourcePlaceholderTabBuilder
	{
		public DesignPlaceholderTab CreateTab(IResourceReference resourceReference, Guid placeholderId)
		{
			// A missing resource takes its icon from the NullResource entry of the view index. It
			// also gets the not-found text as its description and the is-broken-resource CSS
			// class.
			var fullResourceTypeName = resourceReference.ResourceExists
				? resourceReference.ResourceTypeName
				: typeof(NullResource).Name;

			string description = resourceReference.ResourceExists
				? string.Empty
				: PageText.Message_NotFound;

			var tab = new DesignPlaceholderTab(
				resourceReference.Name?.Value,
				resourceReference.Name?.Value,
				resourceReference.Id,
				placeholderId
			)
			{
				AugmentIconPath = ResourceViewIndex.Static[fullResourceTypeName].IconPath(resourceReference.ResourceProperties),
				Description = description,
				AdditionalCssClasses = !resourceReference.ResourceExists 
					? new List<string>{ "is-broken-resource" } 
					: Enumerable.Empty<string>()
			};

			return tab;
		}
	}
}
