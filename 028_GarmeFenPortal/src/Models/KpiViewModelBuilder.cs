using System.Linq;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Resources;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Kpis.Gauges;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Models;

/// <summary>
/// Builds the KPI view model from the view state, theme and gauge info; each value is computed once
/// per call to Create.
/// </summary>
public class KpiViewModelBuilder : IKpiViewModelBuilder
{
    private ITitleEvaluator titleEvaluator;
    private ResourceViewState<Kpi> viewState;
    private IThemeManager themeManager;
    private IGaugeInfoFactory gaugeInfoFactory;

    public KpiViewModelBuilder
    (
        ITitleEvaluator titleEvaluator
        , ResourceViewState<Kpi> viewState
        , IThemeManager themeManager
        , IGaugeInfoFactory gaugeInfoFactory
    )
    {
        this.titleEvaluator = titleEvaluator;
        this.viewState = viewState;
        this.themeManager = themeManager;
        this.gaugeInfoFactory = gaugeInfoFactory;
    }

    public KpiViewModel Create(IKpiRenderable kpiRenderable)
    {
        // The gauge style resource is read-only here; only its style picks the aspect ratio.
        var gaugeType = viewState.Resource.GaugeStyle.ResourceForRead.Style;
        var gaugeInfo = gaugeInfoFactory.Create(kpiRenderable.Kpi);

        // Slicers are shown inline only when the resource asks for it and a parameterized template
        // instance exists among its top-level query parts, so the flag alone is not enough.
        var viewModel = new KpiViewModel((string)viewState.ViewStateKey)
        {
            TitleHtml = titleEvaluator.EvaluateTitle(viewState.Resource),
            GaugeAspectRatio = GaugeAspectRatio(gaugeType),
            ShowSlicersInline = viewState.Resource.ShowSlicersInline && HasQueryParameters,
            LegendPlacement = themeManager[ThemeComponents.CommonComponents.Kpis.Gauge.LegendPlacement].ToEnum<LegendPlacement>(),
            GaugeSupportsLegend = gaugeInfo.IsLegendSupported(kpiRenderable),
            MinimumReadableGaugeWidth = gaugeInfo.MinimumReadableGaugeWidth,
            MinimumReadableGaugeHeight = gaugeInfo.MinimumReadableGaugeHeight,
            GaugeBackgroundColor = themeManager.EvaluateComponentValue(ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Kpis.Gauge.Background))
        };
        return viewModel;
    }

    /// <summary>
    /// Does this <see cref="Kpi"/> have a <see cref="ITemplateParameter"/>, AND is it
    /// not inlined to the stored parameter?
    /// </summary>
    private bool HasQueryParameters => viewState.Resource.TopLevelQueryParts().FindParameterizedTemplateInstances().Any();

    /// <summary>
    /// Gets the desired aspect ratio for the gauge type, set to reasonable sizes for
    /// circular, linear and rectangle gauges.
    /// </summary>
    private static double GaugeAspectRatio(GaugeType gaugeType)
    {
        // Ratios are width over height: a linear gauge is 3 wide for 8 high (0.375), a numeric
        // gauge is 26 wide for 9 high (about 2.89), as the XAML gauges' AspectRatio. Radial and any
        // unlisted type fall back to square.
        return gaugeType switch
        {
            GaugeType.Linear => 3/8d,
            GaugeType.Numeric => 26 / 9d,
            GaugeType.Radial => 1d,
            _ => 1d
        };
    }
}
