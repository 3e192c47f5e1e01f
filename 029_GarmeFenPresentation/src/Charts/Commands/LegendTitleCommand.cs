/*
 * Undoable command that replaces the legend title with a new LocalizableString built from Title.
 * Revert restores the earlier title object and keeps the applied text so that a later Execute can
 * apply it again as a redo.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Resources.Charts;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
	public class LegendTitleCommand : ICommand
	{
		private readonly ChartAppearanceSettings _appearanceSettings;
		
		private LocalizableString _previousTitle;

		private string _executedTitle;

		/// <summary>
		/// Set by Revert and cleared by the next Execute, so only an Execute that follows a Revert
		/// takes its title from _executedTitle.
		/// </summary>
		private bool _isReverted;

		public LegendTitleCommand(ChartAppearanceSettings appearanceSettings)
		{
			_appearanceSettings = appearanceSettings;
		}

		public string Title
		{
			get;
			set;
		}

		public void Execute()
		{
			if (_isReverted)
			{
				// Redo: the title that was applied before Revert is used again.
				Title = _executedTitle;
				_isReverted = false;
			}
			_previousTitle = _appearanceSettings.LegendTitle;
			_appearanceSettings.LegendTitle = new LocalizableString(Title); 
		}

		public void Revert()
		{
			// Saved before Title is overwritten below, because it is the text a later redo must
			// apply again.
			_executedTitle = Title;
			_isReverted = true;
			_appearanceSettings.LegendTitle = _previousTitle;
			// Title is kept in step with the restored legend title; if no title was stored, Title
			// becomes null.
			Title = _previousTitle?.Value;
		}
	}
}
