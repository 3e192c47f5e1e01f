/*
 * Turns one scorecard result node into the view model for its row. Invalid nodes get blank value
 * texts and IsValid false. Valid nodes get formatted values, trend, status and trend colors,
 * history and drill links. Status colors come from a theme manager for the node, while trend
 * colors use the global theme manager. When the node's rollup is hidden, value texts are empty,
 * there are no status or trend colors, and history is empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Scorecards;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using GarmeFen.Resources.Themes.ThemeComponents;
using GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Kpis;
using Pelvazo.Olap;
using Pelvazo.Text;

namespace GarmeFen.Portal.Models.Scorecard
{
	public class ScorecardItemViewModelFactory : IScorecardItemViewModelFactory
	{
		private readonly IThemeManager _themeManager;
		private readonly IScorecardNodeThemeManagerFactory _nodeThemeManagerFactory;
		private readonly IResourceLinkFactory _resourceLinkFactory;
		private readonly IConsumerViewCompatibility _consumerViewCompatibility;

		/// <summary>
		/// Shown for a value that is not a real number, unlike the empty text used when the rollup
		/// is hidden.
		/// </summary>
		private const string AbsentValueMarker = "-";

		public ScorecardItemViewModelFactory(
			IThemeManager themeManager, IScorecardNodeThemeManagerFactory nodeThemeManagerFactory,
			IResourceLinkFactory resourceLinkFactory, IConsumerViewCompatibility consumerViewCompatibility)
		{
			_themeManager = themeManager;
			_nodeThemeManagerFactory = nodeThemeManagerFactory;
			_resourceLinkFactory = resourceLinkFactory;
			_consumerViewCompatibility = consumerViewCompatibility;
		}

		public ScorecardItemViewModel Create(IScorecardResultNode node)
		{
			if (!node.IsValid)
			{
				return CreateEmptyItem(node);
			}

			return CreateItem(node);
		}

		private static ScorecardItemViewModel CreateEmptyItem(IScorecardResultNode node)
		{
			return new ScorecardItemViewModel
			{
				Id = node.Id,
				Name = node.Name,
				Actual = string.Empty,
				Target = string.Empty,
				Anchor = string.Empty,
				Variance = string.Empty,
				Previous = string.Empty,
				Trend = string.Empty,
				IsTrendValid = true,
				IsValid = false,
				IsNonKpiRollup = false,
				IsRollupHidden = node.IsRollupHidden
			};
		}

		private ScorecardItemViewModel CreateItem(IScorecardResultNode node)
		{
			var vm = new ScorecardItemViewModel
			{
				Id = node.Id,
				Name = node.Name,
				Actual = GetFormattedNumberText(node, node.Actual),
				Target = GetFormattedNumberText(node, node.Target),
				Anchor = GetFormattedNumberText(node, node.Anchor),
				Variance = GetFormattedNumberText(node, node.Variance),
				Previous = GetFormattedNumberText(node, node.Previous),
				IsValid = true,
				IsTrendValid = node.IsTrendValid
			};

			vm.IsNonKpiRollup = node.IsGroup && !node.IsGroupWithKpiRollup;

			vm.IsRollupHidden = node.IsRollupHidden;

			// A rollup that is not a real number leaves RollupValue null.
			vm.RollupValue = node.RollupValue.IsRealNumber ? (double?)node.RollupValue.NumericValue : default(double?);

			// P1 gives a percent with one decimal, so a trend of 0.1234 shows as about 12.3 %. A
			// null trend formats as an empty string.
			vm.Trend = string.Format("{0:P1}", GetTrendValue(node));

			vm.TrendValue = GetTrendValue(node);

			vm.TrendColor = GetTrendColor(node);

			vm.LessIsBetter = node.LessIsBetter;

			vm.StatusColor = GetStatusColor(node);

			vm.StatusIcons = node.StatusIcons;

			vm.History = GetHistory(node);

			vm.Links =  GetLinks(node);

			vm.HasDrillAcrossLink = HasDrillAcrossLink(node);

			return vm;
		}

		private IEnumerable<ResourceLink> GetLinks(IScorecardResultNode node)
		{
			var resources = new List<Core.Resources.Resource>();

			if (node.IsKpi)
			{
				resources.Add(node.GetKpi());
			}

			// A drill-across target is added after the KPI. Either one is dropped if the consumer
			// view does not support its properties.
			if (HasDrillAcrossLink(node))
			{
				resources.Add(node.LinkNode.Link.ResourceForRead);
			}

			return resources.Where(r => _consumerViewCompatibility.IsSupported(r.Properties)).Select(_resourceLinkFactory.CreateDrillTarget);
		}

		private static bool HasDrillAcrossLink(IScorecardResultNode node)
		{
			// LinkNode must not be null; a null Link inside it just means there is no drill-across
			// link.
			var link = node.LinkNode.Link;

			return link != null && link.ResourceExists && link.IsUsable && link.ResourceTypeName != "NullResource";
		}

		private string GetStatusColor(IScorecardResultNode node)
		{
			if (node.IsRollupHidden)
			{
				return null;
			}

			// The node picks between the bad and good colors from its own theme. A null result
			// leaves the status color null.
			var color = node.StatusColor(BadColor(node), GoodColor(node));

			return color == null ? null : ColorTranslator.ToHtml(color.Value);
		}

		private Color GoodColor(IScorecardResultNode node)
		{
			return GetColor(node, Gauge.BestCaseColor);
		}

		private Color BadColor(IScorecardResultNode node)
		{
			return GetColor(node, Gauge.WorstCaseColor);
		}

		private Color GetColor(IScorecardResultNode node, Gauge colorComponent)
		{
			return _nodeThemeManagerFactory.ForNode(node).GetComponent(colorComponent).AsColor();
		}

		/// <summary>
		/// These parameterless overloads read the global theme manager, whereas the node overloads
		/// above read the node's theme.
		/// </summary>
		private Color BlackColor()
		{
			return GetColor(BaseComponent.Black);
		}

		private Color GoodColor()
		{
			return GetColor(Gauge.BestCaseColor);
		}

		private Color BadColor()
		{
			return GetColor(Gauge.WorstCaseColor);
		}

		private Color GetColor(Enum colorComponent)
		{
			return _themeManager.GetComponent(colorComponent).AsColor();
		}

		private string GetTrendColor(IScorecardResultNode node)
		{
			var trendValue = GetTrendValue(node);

			if (trendValue == null)
			{
				return null;
			}

			// For a group, less is better only when it has children and every child says so; an
			// empty group counts as more-is-better.
			var lessIsBetter = node.IsGroup ?  node.Children.Any() && node.Children.All(x => x.LessIsBetter): node.LessIsBetter;
			// A zero trend is black; otherwise the color is good when the sign matches the
			// preference. With lessIsBetter true, a trend of -0.05 is good; with it false, the
			// same trend is bad.
			var color = trendValue.Value == 0 ? BlackColor() : lessIsBetter == trendValue.Value < 0 ? GoodColor() : BadColor();

			return ColorTranslator.ToHtml(color);
		}

		private static double? GetTrendValue(IScorecardResultNode node)
		{
			if (node.IsRollupHidden)
			{
				return null;
			}

			var trend = node.Trend;

			return trend.IsRealNumber ? (double?)trend.NumericValue : null;
		}

		private static IEnumerable<double?> GetHistory(IScorecardResultNode node)
		{
			return node.IsRollupHidden ? Enumerable.Empty<double?>() : node.History;
		}

		private string GetFormattedNumberText(IScorecardResultNode node, FormattedNumber number)
		{
			if (node.IsRollupHidden)
			{
				return string.Empty;
			}

			return number.IsRealNumber ? GetFormatString(node).FormatLocal(number.NumericValue) : AbsentValueMarker;
		}

		private string GetFormatString(IScorecardResultNode node)
		{
			// Themeable nodes use the KPI's format with the theme's decimal digit count; all
			// others use the percent format string.
			return node.IsThemeable ?
				node.GetKpi().GetFormatString((_nodeThemeManagerFactory.ForNode(node)[Gauge.DecimalDigits]).ToInt()) :
				NumberFormat.Percent.StringFormatString;
		}
	}
}
