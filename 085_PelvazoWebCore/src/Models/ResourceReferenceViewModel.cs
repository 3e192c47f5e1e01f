/*
 * Holds the summary of one resource that the client lists or links to: identity and type, name and
 * description, path, designer and icon locations, container state, audit times and users, and
 * conflict state.
 */
using System;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Models
{
	[UsedInTypeScript]
	public class ResourceReferenceViewModel
	{
		public Guid ResourceId { get; set; }

		public string ResourceType { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public string FolderPathWithName { get; set; }

		public string EscapedPath { get; set; }

		public string DesignerUrl { get; set; }

		public string IconUrl { get; set; }

		[CanBeNullAttribute]
		public IconName IconName { get; set; }

		/// <summary>
		/// Nullable, so a value can be left unset; the factory fills it with false for
		/// non-containers.
		/// </summary>
		public bool? HasChildren { get; set; }

		public bool IsContainer { get; set; }

		public DateTime Created { get; set; }

		[CanBeNullAttribute]
		public string CreatedBy { get; set; }

		public DateTime Modified { get; set; }

		[CanBeNullAttribute]
		public string ModifiedBy { get; set; }

		public bool IsConflicted { get; set; }
	}
}
