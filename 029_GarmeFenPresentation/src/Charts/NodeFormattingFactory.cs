/*
 * Maps a series appearance onto NodeFormatting. It copies the scalar settings across and uses the
 * theme manager only for colours that are set. The constructor requires both a theme manager and a
 * geography factory.
 */
namespace GarmeFen.Presentation.Charts
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using Pelvazo.Attributes;
	using GarmeFen.Resources.Charts;
	using GarmeFen.Resources.Themes;

	[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Naming Rules are currently inconsistent with StyleCop see https://github.example/StyleCopAnalyzers/issues/591")]
	public class NodeFormattingFactory : INodeFormattingFactory
	{
		private readonly IThemeManager _themeManager;
		/// <summary>
		/// Either argument being null throws ArgumentNullException before anything is assigned.
		/// </summary>
		public NodeFormattingFactory([NotNull] IThemeManager themeManager, [NotNull] IGeographyFactory geographyFactory)
		{
			if (themeManager == null)
			{
				throw new ArgumentNullException(nameof(themeManager));
			}

			if (geographyFactory == null)
			{
				throw new ArgumentNullException(nameof(geographyFactory));
			}

			_themeManager = themeManager;

		}

		/// <summary>
		/// LabelColor and Color stay null when the appearance leaves them unset, and all other
		/// members are copied directly.
		/// </summary>
		public NodeFormatting Create(SeriesAppearance seriesAppearance)
		{
			return new NodeFormatting()
			{
				ChartType = seriesAppearance.ChartType,
				LabelOptions = seriesAppearance.LabelOptions,
				LabelColor = seriesAppearance.LabelColor != null ? this._themeManager.CreateComponent(seriesAppearance.LabelColor) : null,
				Size = seriesAppearance.Size,
				LineStyle = seriesAppearance.LineStyle,
				MarkerType = seriesAppearance.MarkerType,
				Transparent = seriesAppearance.Transparent,
				Color = seriesAppearance.Color != null ? this._themeManager.CreateComponent(seriesAppearance.Color) : null
			};
		}
	}
}
