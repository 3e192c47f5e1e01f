/*
 * Gives the client one column's id and the default culture text of its translation. The setter
 * passes edits on to the wrapped localizable string.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.ViewModels;

namespace ObmeDor.UI.Models.Step
{
	[UsedInTypeScript]
	public class ColumnTranslationViewModel
	{
		ColumnId columnId;
		LocalizableString translation;

		public ColumnTranslationViewModel(ColumnId columnId, LocalizableString translation)
		{
			this.columnId = columnId;
			this.translation = translation;
		}

		public string ColumnId => columnId.Value!;

		public string DefaultCultureValue 
		{ 
			get => translation.DefaultCultureValue!;
			set => translation.SetDefaultCultureValue(value);
		}
	}
}
