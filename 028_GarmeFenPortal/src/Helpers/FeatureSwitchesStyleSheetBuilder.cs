using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.FeatureSwitching;
using Pelvazo.Text;
using Pelvazo.Web.Core.LessCss;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers
{
	/// <summary>
	/// The feature switches as LESS variables (<c>@FeatureSwitch-key: true;</c>), so style sheets
	/// can style by the switches in force; built afresh on each call, as switches can be
	/// overridden while the portal runs, and versioned by its content.
	/// </summary>
	[SingleInstance(As = new[] { typeof(FeatureSwitchesStyleSheetBuilder), typeof(IStyleSheetBuilder) })]
	public class FeatureSwitchesStyleSheetBuilder : IStyleSheetBuilder
	{
		public static readonly string StyleSheetId = "FeatureSwitches";

		private readonly IAvailableFeatureSwitches _featureSwitches;

		public FeatureSwitchesStyleSheetBuilder(IAvailableFeatureSwitches featureSwitches)
		{
			_featureSwitches = featureSwitches;
		}

		public IStyleSheet Build()
		{
			var content = LessHelper.BuildVariableDefinitions(_featureSwitches.AvailableSwitchesMap
				.ToDictionary(s => "FeatureSwitch-" + s.Key, s => s.Value ? "true" : "false"));
			return new CustomStyleSheet(StyleSheetId, content, content.Value.MD5Hash());
		}
	}
}
