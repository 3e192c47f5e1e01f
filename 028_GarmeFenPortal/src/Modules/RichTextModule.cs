/*
 * Configures rich text resources. Viewing gets view info, a RichTextEvaluator built by hand from
 * the current view state, and a token context; printing gets the printable printer and the rich
 * text object printer.
 */
namespace GarmeFen.Portal.Modules
{
    using System.Collections.Generic;

    using GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects;
    using GarmeFen.Portal.Models;
    using GarmeFen.Portal.Printing.Printers;
    using GarmeFen.Portal.Printing.Resources.RichTexts;
    using GarmeFen.Resources.RichTextObjects;
    using Pelvazo.DependencyInjection;
    using Pelvazo.Web.Core.Resources;

    public class RichTextModule : IViewModule, IPrintModule
    {
        public void ConfigureForView(ContainerBuilder builder)
        {
            builder.RegisterType<RichTextViewInfo>().As<IResourceViewInfo>();
            // The evaluator is built in a delegate because it needs the Context of the resolved
            // RichTextViewState, the script setting and the token evaluators, all of which must be
            // resolvable in the same scope.
            builder.Register(
                    figure =>
                        {
                            var viewState =
                                figure.Resolve<GarmeFen.Portal.ViewStates.RichText.RichTextViewState>();
                            return new RichTextEvaluator(
                                viewState.Context,
                                figure.Resolve<GarmeFen.Core.Settings.New.AllowScriptsInRichText>(),
                                figure.Resolve<IEnumerable<IRichTextTokenEvaluator>>());
                        })
                .As<IRichTextEvaluator>();

            // AsSelf keeps the concrete token context resolvable as well as ITokenContext.
            builder.RegisterType<CurrentResourceTokenContext>()
                .AsSelf()
                .As<ITokenContext>();
        }

        public void ConfigureForPrint(ContainerBuilder builder)
        {
            builder.RegisterPrinter<PrintableHtmlPrinter>();
            builder.RegisterHtmlPrinter<RichTextObjectHtmlPrinter>();
        }
    }
}
