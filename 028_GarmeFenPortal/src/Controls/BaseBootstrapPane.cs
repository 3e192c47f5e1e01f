/*
 * Base for panes whose title, image and icon are fixed at construction. The tooltip repeats the
 * title. An unsaved-changes flag starts false and changes only through MarkAsSaved and
 * MarkAsUnsaved.
 */
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls
{
	internal abstract class BaseBootstrapPane : PortalPane
	{
		private bool _unsavedChanges;

		protected BaseBootstrapPane(string title, ContentPath imageContentPath, IconName iconName)
		{
			ImageContentPath = imageContentPath;
			Icon = iconName;
			Title = title;
		}

		public override ContentPath ImageContentPath { get; }
		
		public override IconName Icon { get; }

		public override string Title { get; }

		public override string ToolTip => Title;

		public override bool UnsavedChanges
		{
			get { return _unsavedChanges; }
		}

		public override void MarkAsSaved()
		{
			_unsavedChanges = false;
		}

		public override void MarkAsUnsaved()
		{
			_unsavedChanges = true;
		}
	}
}
