/*
 * Supplies scorecard registrations for three contexts through separate methods: normal viewing
 * adds the scorecard view info and a KPI component provider, printing adds a printable HTML
 * printer and the scorecard HTML printer, and constrained viewing adds a single-page paginator as
 * the scorecard paginator.
 */
using GarmeFen.Core;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Portal.Printing.Resources.Scorecards;
using GarmeFen.Resources;
using GarmeFen.Resources.Query.DomGenerators.KPI;
using Pelvazo.Web.Core.Resources;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Modules
{
    public class ScorecardModule : IViewModule, IPrintModule, IConstrainedViewModule
    {
        public void ConfigureForView(ContainerBuilder builder)
        {
            builder.RegisterType<ScorecardViewInfo>().As<IResourceViewInfo>();
            builder.RegisterType<AllComponentProvider>().As<IKpiComponentProvider>();
        }

        public void ConfigureForPrint(ContainerBuilder builder)
        {
            builder.RegisterPrinter<PrintableHtmlPrinter>();
            builder.RegisterHtmlPrinter<ScorecardHtmlPrinter>();
        }

        public void ConfigureForConstrainedView(ContainerBuilder builder)
        {
            // Applies only when the constrained view configuration is run.
            builder.RegisterType<SinglePageScorecardPaginator>().As<IScorecardPaginator>();
        }
    }
}
