/*
 * Checks that a KPI rendered for print is a PNG of the requested size scaled by the print factor,
 * and that the actual value's bar is drawn up to the right point on the scale. The test registers
 * the resource type information and policy statics. It then swaps the process-wide KPI evaluator
 * for a mock that returns a fixed result and renders a KPI that has never been constructed, so the
 * result comes only from the evaluator. The evaluator is restored in finally so later tests see
 * the original.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Printing.Resources.Kpis;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Themes;
using Moq;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Olap;
using Pelvazo.Olap.Kpis;
using Pelvazo.Reflection.Assemblies;
using Xunit;

/// <summary>
/// The test replaces process-wide statics, so it runs serially with the other PortalStatics
/// classes.
/// </summary>
[Collection("PortalStatics")]
public class KpiPrintImageTests
{
    /// <summary>
    /// The container scans both the core resource assembly and the KPI assembly.
    /// </summary>
    class ResourceAssemblies : IPelvazoAssemblyProvider
    {
        public IEnumerable<Assembly> Assemblies => new[] { typeof(Resource).Assembly, typeof(Kpi).Assembly };
    }

    [Fact]
    public void PrintedKpiIsAPngGaugeAtPrintResolutionWithTheActualBarDrawn()
    {
        var types = new AutofacContainerBuilder();
        types.RegisterInstance(new ResourceAssemblies()).As<IPelvazoAssemblyProvider>();
        types.RegisterAttributedClasses(typeof(Resource).Assembly);
        ResourceTypeInfoManager.Instance = types.Build().Resolve<IResourceTypeInfoManager>();
        PolicyHelper.Static = Mock.Of<IPolicyHelper>();

        // The cube's answer (SSAS isn't here): actual 75 of a target of 100. The KPI is made bare: its constructor
        // needs the portal's resource references, and the renderer only evaluates it.
        var result = new KpiResult
        {
            Caption = "Sales",
            Actual = new FormattedNumber(75, "75", NumberFormat.Cube, null),
            Target = new FormattedNumber(100, "100", NumberFormat.Cube, null),
        };
        // The mock returns the same result for any KPI and any strategy, so the uninitialized KPI
        // needs no state.
        var evaluator = new Mock<IKpiEvaluator>();
        evaluator.Setup(e => e.EvaluateKpi(It.IsAny<Kpi>(), It.IsAny<IKpiEvaluationStrategy>())).Returns(result);
        // KpiEvaluator.Current is process-wide, so the earlier value is kept and put back.
        var previous = KpiEvaluator.Current;
        KpiEvaluator.Current = evaluator.Object;
        try
        {
            // GetUninitializedObject makes the KPI without running a constructor. The width is 200
            // and the height 100, both in unscaled units.
            var image = new KpiPrintImageRenderer((Kpi)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Kpi)), Mock.Of<IThemeManager>()).Render(200, 100);

            Assert.Equal("image/png", image.MimeType);
            // Decodes the PNG stream so its pixel size and colours can be checked.
            using var bitmap = new Bitmap(image.Stream);
            // Print images are drawn at the print scaling, the requested size kept in proportion.
            Assert.InRange(bitmap.Width, (int)(200 * GarmeFen.Portal.PrintResolution.PrintImageScaling), (int)(200 * GarmeFen.Portal.PrintResolution.PrintImageScaling) + 1);
            Assert.InRange(bitmap.Height, (int)(100 * GarmeFen.Portal.PrintResolution.PrintImageScaling), (int)(100 * GarmeFen.Portal.PrintResolution.PrintImageScaling) + 1);
            // RenderedSize reports the requested width in unscaled units, not the scaled pixel
            // width.
            Assert.Equal(200, image.RenderedSize.Width.IntValue);
            // The actual value's bar fills the scale up to 75%, not beyond.
            int y = bitmap.Height / 3 + bitmap.Height / 8;
            float left = bitmap.Width / 20f, scaleWidth = bitmap.Width - 2 * left;
            // Half of the scale lies inside a bar of 75 out of 100, so that pixel has the bar
            // colour. Nine tenths lies past it, so that pixel does not.
            Assert.Equal(Color.SteelBlue.ToArgb(), bitmap.GetPixel((int)(left + scaleWidth * 0.5f), y).ToArgb());
            Assert.NotEqual(Color.SteelBlue.ToArgb(), bitmap.GetPixel((int)(left + scaleWidth * 0.9f), y).ToArgb());
        }
        finally
        {
            KpiEvaluator.Current = previous;
        }
    }
}
