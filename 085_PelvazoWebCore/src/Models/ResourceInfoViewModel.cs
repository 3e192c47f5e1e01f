/*
 * Extends the resource reference with what a resource info view shows: the viewer link, permalink
 * count, home page, favorite and notes state, and the user's rights to manage resources and
 * security.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings;

namespace Pelvazo.Web.Core.Models
{
	[UsedInTypeScript]
	public class ResourceInfoViewModel : ResourceReferenceViewModel
	{
		public string ViewerUrl { get; set; }
		public int PermalinkCount { get; set; }
		public bool IsPersisted { get; set; }
		public bool IsHomePage { get; set; }
		public bool IsFavorite { get; set; }
		public string Notes { get; set; }
		public bool CanManageResources { get; set; }
		public bool CanManageSecurity { get; set; }
		/// <summary>
		/// Starts as an empty list, so callers can add download options without first checking for
		/// null.
		/// </summary>
		public IList<DownloadOptionItem> DownloadOptions { get; set; } = new List<DownloadOptionItem>();
	}
}
