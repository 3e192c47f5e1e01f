/*
 * Scales a rendered pivot table by appending a stylesheet that applies a CSS scale transform to
 * table.pt, carrying over the existing style sheets, scripts, client object builders and contents.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
    [SingleInstance(As = new []{typeof(IPivotTableHtmlFragmentScaler) })]
    public class PivotTableHtmlFragmentScaler : IPivotTableHtmlFragmentScaler
    {
        public IScriptedHtmlFragment ScaleFragment(IScriptedHtmlFragment pivotTable, float scaleFactor)
        {
            // Invariant formatting keeps 0.75 as 'scale(0.75)' whatever the current culture; the
            // prefixed and unprefixed transforms are both set.
            var scaleCss =
                System.FormattableString.Invariant($"table.pt {{ -webkit-transform: scale({scaleFactor}); transform: scale({scaleFactor}); }}");
            IStyleSheet scaleSheet = new CustomStyleSheet("TableScaling", new Less(scaleCss), scaleFactor.ToPlainString());
            return new ScriptedHtmlFragment(pivotTable.StyleSheets.Append(scaleSheet), pivotTable.Scripts, pivotTable.ClientObjectBuilders, pivotTable.Contents);
        }
    }
}
