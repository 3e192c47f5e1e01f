using GarmeFen.Core.Localization;
using GarmeFen.Resources.Charts;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
	public class LegendTitleCommand : ICommand
	{
		private readonly ChartAppearanceSettings _appearanceSettings;
		
		private LocalizableString _previousTitle;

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
			_previousTitle = _appearanceSettings.LegendTitle;
			// The plain string is wrapped in a new LocalizableString. The previous object is kept
			// unchanged for Revert.
			_appearanceSettings.LegendTitle = new LocalizableString(Title); 
		}

		public void Revert()
		{
			_appearanceSettings.LegendTitle = _previousTitle;
			// Title is synced with the restored legend title. It becomes null when there was no
			// previous title.
			Title = _previousTitle?.Value;
		}
	}
}
