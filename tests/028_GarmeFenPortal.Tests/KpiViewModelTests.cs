/*
 * Tests that KpiViewModelBuilder turns an evaluated KPI into a gauge model. The model carries the
 * legend support, aspect ratio, legend placement and minimum sizes. Legend support depends on both
 * the gauge type and whether the actual value is numeric. The test registers the resource type
 * information and policy statics, and builds a KPI without a constructor, with a linear gauge
 * style. It mocks the theme, the gauge-information factory and the process-wide evaluator. The
 * same builder is used twice with different evaluator answers, and the original evaluator is
 * restored at the end.
 */
using System.Collections.Generic;
using System.Reflection;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Models;
using GarmeFen.Resources;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Kpis.Gauges;
using GarmeFen.Resources.Themes;
using GarmeFen.Core.Security;
using Moq;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Olap;
using Pelvazo.Olap.Kpis;
using Pelvazo.Reflection.Assemblies;
using Pelvazo.Web.Core.Resources;
using Xunit;
using GaugeTheme = GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Kpis.Gauge;

/// <summary>
/// The test replaces process-wide statics, so it runs serially with the other PortalStatics
/// classes.
/// </summary>
[Collection("PortalStatics")]
public class KpiViewModelTests
{
    class ResourceAssemblies : IPelvazoAssemblyProvider
    {
        public IEnumerable<Assembly> Assemblies => new[] { typeof(Resource).Assembly, typeof(Kpi).Assembly };
    }

    [Fact]
    public void AnEvaluatedKpiGivesTheGaugeModelItsLegendAndItsStyleShape()
    {
        var types = new AutofacContainerBuilder();
        types.RegisterInstance(new ResourceAssemblies()).As<IPelvazoAssemblyProvider>();
        types.RegisterAttributedClasses(typeof(Resource).Assembly);
        ResourceTypeInfoManager.Instance = types.Build().Resolve<IResourceTypeInfoManager>();
        PolicyHelper.Static = Mock.Of<IPolicyHelper>();

        // The KPI is made bare (its constructors need the portal's resource references); it is drawn
        // with a linear gauge style.
        var kpi = (Kpi)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Kpi));
        // The gauge style decides the aspect ratio that the model reports.
        kpi.GaugeStyle = new ResourceReference<GaugeStyle>(new GaugeStyle { Style = GaugeType.Linear });

        var themeManager = new Mock<IThemeManager>();
        // The theme gives the legend placement as an enum name. The builder must parse it back
        // into LegendPlacement.
        themeManager.Setup(t => t[GaugeTheme.LegendPlacement]).Returns(LegendPlacement.BottomCenter.ToString());
        // Every other theme component, such as a colour, gets one fixed value.
        themeManager.Setup(t => t.EvaluateComponentValue(It.IsAny<string>())).Returns("#FFFFFF");
        // Only a numeric actual can be drawn in a legend, and the gauge type must support one.
        var gaugeInfo = new Mock<IGaugeInfoFactory>();
        // The builder copies these values from the factory's GaugeInfo. It does not compute them.
        gaugeInfo.Setup(f => f.Create(kpi)).Returns(new GaugeInfo { GaugeTypeSupportsLegend = true, MinimumReadableGaugeWidth = 120, MinimumReadableGaugeHeight = 320 });
        var builder = new KpiViewModelBuilder(Mock.Of<ITitleEvaluator>(), new ResourceViewState<Kpi>(kpi, new ViewStateKey("kpi1")), themeManager.Object, gaugeInfo.Object);

        // The cube's answers (SSAS isn't here): first an actual of 75, then an empty cell.
        var evaluator = new Mock<IKpiEvaluator>();
        // KpiEvaluator.Current is process-wide, so the earlier value is kept and put back.
        var previous = KpiEvaluator.Current;
        KpiEvaluator.Current = evaluator.Object;
        try
        {
            evaluator.Setup(e => e.EvaluateKpi(kpi, It.IsAny<IKpiEvaluationStrategy>()))
                .Returns(new KpiResult { Actual = new FormattedNumber(75, "75", NumberFormat.Cube, null) });
            // kpi.Evaluate goes through KpiEvaluator.Current, so it returns the mocked result of
            // 75.
            var model = builder.Create(kpi.Evaluate());

            Assert.True(model.GaugeSupportsLegend);
            // A linear gauge is tall and narrow (150 x 400), as LinearXamlGauge draws it.
            Assert.Equal(LinearXamlGaugeAspectRatio, model.GaugeAspectRatio, 6);
            Assert.Equal(LegendPlacement.BottomCenter, model.LegendPlacement);
            Assert.Equal(120, model.MinimumReadableGaugeWidth);

            // A new setup with the same arguments replaces the earlier one for later calls.
            evaluator.Setup(e => e.EvaluateKpi(kpi, It.IsAny<IKpiEvaluationStrategy>()))
                .Returns(new KpiResult { Actual = FormattedNumber.Empty });
            // An empty actual turns legend support off, even though the gauge type supports a
            // legend.
            Assert.False(builder.Create(kpi.Evaluate()).GaugeSupportsLegend);
        }
        finally
        {
            KpiEvaluator.Current = previous;
        }
    }

    private static double LinearXamlGaugeAspectRatio => GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Gauges.LinearXamlGauge.AspectRatio;
}
